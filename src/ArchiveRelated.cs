/*
 * Static helpers that save, load and delete the player's save by passing one fixed file name to
 * DataManager. The object written to that file is DataManager.Instance.gameData.
 */
using UnityEngine;

public class ArchiveRelated : MonoBehaviour
{
    private const string PLAYER_DATA = "玩家存档";

    private const string PLAYER_DATA_Name = "玩家存档";


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 保存当前存档
    /// </summary>
    public static void SaveData()
    {
        DataManager.SaveByJson(PLAYER_DATA, DataManager.Instance.gameData);
    }

    /// <summary>
    /// 加载存档
    /// </summary>
    public static void LoadData()
    {
        GameData data = DataManager.LoadFromJson<GameData>(PLAYER_DATA);
        // Only the deck is copied back from the file; HP, location and the discard list in memory
        // keep their current values. If the file is missing, LoadFromJson throws before this line
        // runs.
        DataManager.Instance.gameData.currentDeck = data.currentDeck;
        Debug.Log("Loaded Deck: " + string.Join(", ", DataManager.Instance.gameData.currentDeck));
    }

    /// <summary>
    /// 删除存档
    /// </summary>
    public static void DeleteData()
    {
        DataManager.DeleteSaveFile(PLAYER_DATA);
    }
}
