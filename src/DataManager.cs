/*
 * Holds the run's state in GameData, kept on one persistent DataManager, and saves or loads it as
 * JSON under Application.persistentDataPath. Awake keeps the first DataManager and marks it
 * DontDestroyOnLoad. Instance returns that object, or finds or creates one, so gameData survives
 * scene changes.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// GameData结构
[System.Serializable]
public class GameData
{
    public List<int> currentDeck = new List<int>(200); // 现有牌库
    /// <summary>
    /// Starts with 200 zero entries. The display code skips zeros, so a fresh pocket shows no
    /// cards.
    /// </summary>
    public List<int> currentDiscardPocket = new List<int>(new int[200]);
    public int playerHp = 30; // HP
    /// <summary>
    /// Forward.PositionUpdate maps 11 to Progress1, and so on up to 18 for Progress8.
    /// </summary>
    public int currentLocation = 11; // 默认位置
}

public class DataManager : MonoBehaviour
{
    // 实现单例访问
    private static DataManager _instance;
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second DataManager, such as one placed in a scene loaded later, removes itself so
            // that the first one's gameData stays in use.
            Destroy(gameObject);
        }
    }

    // 实现单例访问
    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DataManager>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("DataManager");
                    _instance = go.AddComponent<DataManager>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    // 保存Json存档
    public static void SaveByJson(string saveFileName, object data)
    {
        string json = JsonUtility.ToJson(data);
        string path = Path.Combine(Application.persistentDataPath, saveFileName);
        File.WriteAllText(path, json);
        Debug.Log(path);
    }

    // 加载Json存档
    public static T LoadFromJson<T>(string saveFileName)
    {
        string path = Path.Combine(Application.persistentDataPath, saveFileName);
        // File.ReadAllText throws if the file does not exist, so loading requires an earlier save
        // under the same name.
        string json = File.ReadAllText(path);
        return JsonUtility.FromJson<T>(json);
    }

    // 删除存档
    public static void DeleteSaveFile(string saveFileName)
    {
        string path = Path.Combine(Application.persistentDataPath, saveFileName);
        File.Delete(path);
    }

    public GameData gameData = new GameData(); // 游戏数据
}
