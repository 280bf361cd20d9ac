/*
 * Keeps one object alive across scene loads that defines the starting deck, remembers the last
 * scene other than War, and reacts to each scene load. On every load it first copies initialDeck
 * into the saved deck while YON is set. On the first Level1 load it also shows the
 * ConfirmInitialDeck panel, filled with one card per nonzero entry. It then finds the Progress
 * marker and its eight slots and, in the level scene, moves the marker to the slot for the saved
 * location. YON is public and static and is cleared during that Level1 load, so the seeding and
 * the panel happen once unless YON is set true again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The negative order runs this script's Awake and Update ahead of default-order scripts, so
/// initialDeck is filled and sceneName1 is current when those scripts run.
/// </summary>
[DefaultExecutionOrder(-100)]
public class Chang : MonoBehaviour
{
    /// <summary>
    /// Static, so its contents outlive scene loads; Awake clears it before adding so a duplicate
    /// instance leaves twelve entries, not twenty-four. The saved deck starts as a copy of it.
    /// </summary>
    public static List<int> initialDeck = new List<int>();
    /// <summary>
    /// Stays true until a Level1 load clears it in ConfirmInitialDeck; while it is true, every
    /// scene load replaces the saved deck with a copy of initialDeck.
    /// </summary>
    public static bool YON = true;
    [SerializeField] private string LevelSceneName = "Level1";

    /// <summary>
    /// Returns the cached instance, or searches the loaded scenes on first use; if none exists it
    /// returns null and searches again on the next call.
    /// </summary>
    public static Chang Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Chang>();
            }
            return _instance;
        }
    }


    private UnityEngine.SceneManagement.Scene scene;
    public string sceneName; // 用于显示的公共属性
    /// <summary>
    /// Holds the last active scene name other than War, so during a battle it still names the scene
    /// the player came from: Level1 followed by War leaves it at Level1.
    /// </summary>
    public static string sceneName1;
    private static Chang _instance;
    private GameObject confirmInitialDeck;
    private GameObject Cover;

    private void Awake()
    {
        initialDeck.Clear(); // 确保每次运行前状态重置
        initialDeck.Add(1);
        initialDeck.Add(1);
        initialDeck.Add(1);
        initialDeck.Add(1);
        initialDeck.Add(1);
        initialDeck.Add(2);
        initialDeck.Add(2);
        initialDeck.Add(2);
        initialDeck.Add(2);
        initialDeck.Add(3);//小恶魔
        initialDeck.Add(4);//青鬼头
        initialDeck.Add(7);
        // A second copy, such as one brought in by reloading a scene, removes itself and keeps the
        // first object as the singleton.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        scene = SceneManager.GetActiveScene();
        sceneName = SceneManager.GetActiveScene().name;
        if (sceneName != "War")
        {
            sceneName1 = sceneName;
        }
    }

    void OnEnable()
    {
        // The duplicate removed in Awake still reaches OnEnable, since Destroy takes effect at the
        // end of the frame; its OnDisable then removes the handler it added.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        // 移除事件监听防止内存泄漏
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    //重置初始卡组
    private void ConfirmInitialDeck(Scene scene)
    {
        // A new run (YON still set) starts from a copy of initialDeck, so later changes to the
        // saved deck and refills of initialDeck stay apart.
        if (YON) DataManager.Instance.gameData.currentDeck = new List<int>(initialDeck);
        // YON is cleared before the panel and Cover are checked, so a scene missing either one is
        // not retried on a later load.
        if (scene.name == "Level1" && YON)
        {
            confirmInitialDeck = GameObject.Find("Canvas").transform.Find("ConfirmInitialDeck")?.gameObject;
            Cover =  GameObject.Find("Canvas").transform.Find("Cover")?.gameObject;
            YON = false;

            if (Cover != null && confirmInitialDeck != null)
            {
                confirmInitialDeck.SetActive(true);
                Cover.SetActive(true);
                CreateInitialDeckCards();
            }
        }
    }

    /// <summary>
    /// Each nonzero entry becomes a card under the panel's Card child. A template gets the id, a
    /// clone made under that parent copies it, and the template is destroyed, so ThisCard.Start on
    /// the clone shows that id.
    /// </summary>
    private void CreateInitialDeckCards()
    {
        for (int i = 0; i < initialDeck.Count; i++)
        {
            if (initialDeck[i] != 0)
            {
                Transform parentTransform = confirmInitialDeck.transform.Find("Card");
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId = initialDeck[i];
                var newCard = Instantiate(temporaryCards, parentTransform.transform);
                newCard.name = "Card Variant";
                Destroy(temporaryCards);
            }
        }
    }

    //游戏进度
    private GameObject _targetChild;
    private GameObject _progress1;
    private GameObject _progress2;
    private GameObject _progress3;
    private GameObject _progress4;
    private GameObject _progress5;
    private GameObject _progress6;
    private GameObject _progress7;
    private GameObject _progress8;
    /// <summary>
    /// Runs on every load: deck setup comes first, then the marker lookups, which return null in
    /// scenes without those objects; only the level scene uses them.
    /// </summary>
    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        ConfirmInitialDeck(scene);


        _targetChild = GameObject.Find("Progress");
        _progress1 = GameObject.Find("Progress1");
        _progress2 = GameObject.Find("Progress2");
        _progress3 = GameObject.Find("Progress3");
        _progress4 = GameObject.Find("Progress4");
        _progress5 = GameObject.Find("Progress5");
        _progress6 = GameObject.Find("Progress6");
        _progress7 = GameObject.Find("Progress7");
        _progress8 = GameObject.Find("Progress8");
        if (scene.name == LevelSceneName)
        {
            LoadPosition();
        }
    }

    /// <summary>
    /// Saved locations 11 to 18 map to Progress1 to Progress8. For example, 13 parents the marker
    /// to Progress3 and snaps it to that slot's world position. Any other value leaves the marker
    /// where the scene placed it.
    /// </summary>
    private void LoadPosition()
    {
        if(DataManager.Instance.gameData.currentLocation == 11)
        {
            _targetChild.transform.SetParent(_progress1.transform);
            _targetChild.transform.position =_progress1.transform.position;
        }
        else if(DataManager.Instance.gameData.currentLocation == 12)
        {
            _targetChild.transform.SetParent(_progress2.transform);
            _targetChild.transform.position = _progress2.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 13)
        {
            _targetChild.transform.SetParent(_progress3.transform);
            _targetChild.transform.position = _progress3.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 14)
        {
            _targetChild.transform.SetParent(_progress4.transform);
            _targetChild.transform.position = _progress4.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 15)
        {
            _targetChild.transform.SetParent(_progress5.transform);
            _targetChild.transform.position = _progress5.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 16)
        {
            _targetChild.transform.SetParent(_progress6.transform);
            _targetChild.transform.position = _progress6.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 17)
        {
            _targetChild.transform.SetParent(_progress7.transform);
            _targetChild.transform.position = _progress7.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 18)
        {
            _targetChild.transform.SetParent(_progress8.transform);
            _targetChild.transform.position = _progress8.transform.position;
        }
    }
}
