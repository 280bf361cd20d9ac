/*
 * Moves a marker object, _targetChild, along a track of progress points and runs the event at each
 * stop. Update starts the Action coroutine, and each loop pass tests stops 1 to 8 in order. At
 * stops 1 to 6 it resets Confirm.YON, calls BOSSGenerate, waits for the panel to close and a
 * confirmation, records the next location, loads War, waits again and reparents the marker. Stop 7
 * only waits and advances, and stop 8 waits and loads War. A stop without the marker calls
 * PositionUpdate, which places the marker from the saved currentLocation.
 */
using System.Collections;
using UnityEngine;

public class Forward : MonoBehaviour
{
    // 在Inspector面板中拖拽赋值的进度点
    public GameObject _progress1;
    public GameObject _progress2;
    public GameObject _progress3;
    public GameObject _progress4;
    public GameObject _progress5;
    public GameObject _progress6;
    public GameObject _progress7;
    public GameObject _progress8;
    public GameObject _progress9;
    GameObject _targetChild1;
    /// <summary>
    /// _targetChild2 to _targetChild9 are filled by name lookups at the start of Action. They serve
    /// as the new parents when the marker advances.
    /// </summary>
    GameObject _targetChild2;
    GameObject _targetChild3;
    GameObject _targetChild4;
    GameObject _targetChild5;
    GameObject _targetChild6;
    GameObject _targetChild7;
    GameObject _targetChild8;
    GameObject _targetChild9;
    /// <summary>
    /// The marker whose parent decides which stop's event runs. It must be assigned, since every
    /// branch moves it.
    /// </summary>
    public GameObject _targetChild;
    public GameObject EventPanel;
    public GameObject Cover;
    /// <summary>
    /// Static so that EventSQL.OpenPanel can set it. While it is true, the Action loop waits at the
    /// end of each pass instead of rechecking the stops.
    /// </summary>
    public static bool isPaused;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    private bool _isEventProcessing = false;
    private bool _hasTriggeredEvent = false;
    void Update()
    {
        // Starts the Action loop once, on the first frame both panels are hidden; the loop then
        // runs until the scene unloads.
        if (!EventPanel.activeInHierarchy && !Cover.activeInHierarchy && !_hasTriggeredEvent)
        {
            _hasTriggeredEvent = true;
            StartCoroutine(Action());
        }

    }

    IEnumerator Action()
    {
        // These lookups run once, when the coroutine starts, so the points must be active then.
        // GameObject.Find returns null for inactive or missing objects, and the later SetParent
        // call that uses a null one throws.
        _targetChild2 = GameObject.Find("Progress2");
        _targetChild3 = GameObject.Find("Progress3");
        _targetChild4 = GameObject.Find("Progress4");
        _targetChild5 = GameObject.Find("Progress5");
        _targetChild6 = GameObject.Find("Progress6");
        _targetChild7 = GameObject.Find("Progress7");
        _targetChild8 = GameObject.Find("Progress8");
        _targetChild9 = GameObject.Find("Progress9");
        while (true)
        {
            // Fetched on every pass. The stop branches that spawn a boss call it without a null
            // check, so a BOSSManager must sit on the same GameObject.
            BOSSManager bossManager = GetComponent<BOSSManager>(); // 获取脚本引用

            // Stops are tested in sequence within one pass. After this branch reparents the marker
            // under _targetChild2, the stop 2 test below can succeed in the same pass, without
            // waiting a frame, if that object lies in _progress2's tree.
            if (HasChildInTree(_progress1, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    // Confirm.YON is cleared before the boss logic so that the wait below only
                    // ends on a fresh confirmation, not on one left over from an earlier stop.
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    // Both conditions must hold: the encounter panel is closed, which EventSQL's
                    // Update reports through YON, and Confirm.YON has been set again.
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    // The next location is written before the War scene loads. DataManager
                    // outlives the scene change, and PositionUpdate later maps 12 to Progress2.
                    DataManager.Instance.gameData.currentLocation = 12;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild2.transform);
                    _targetChild.transform.position = _progress2.transform.position;
                    // Both flags are cleared so that the next stop again waits for a new close and
                    // a new confirmation.
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                // With no marker under this stop, the marker is placed from currentLocation. For
                // example, with location 13 the stop 1 and stop 2 tests both fail, and each one
                // moves the marker to Progress3. The stop 3 test in the same pass then succeeds if
                // Progress3 lies inside _progress3's tree.
                PositionUpdate();
            }

            if (HasChildInTree(_progress2, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    DataManager.Instance.gameData.currentLocation = 13;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild3.transform);
                    _targetChild.transform.position = _progress3.transform.position;
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            if (HasChildInTree(_progress3, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    DataManager.Instance.gameData.currentLocation = 14;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild4.transform);
                    _targetChild.transform.position = _progress4.transform.position;
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            if (HasChildInTree(_progress4, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    DataManager.Instance.gameData.currentLocation = 15;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild5.transform);
                    _targetChild.transform.position = _progress5.transform.position;
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            if (HasChildInTree(_progress5, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    DataManager.Instance.gameData.currentLocation = 16;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild6.transform);
                    _targetChild.transform.position = _progress6.transform.position;
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            if (HasChildInTree(_progress6, _targetChild) == true)
            {
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    bossManager.BOSSGenerate();//Boss生成判断
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    DataManager.Instance.gameData.currentLocation = 17;
                    EventSQL.War();
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild7.transform);
                    _targetChild.transform.position = _progress7.transform.position;
                    EventSQL.YON = false;
                    Confirm.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            if (HasChildInTree(_progress7, _targetChild) == true)
            {
                // Stop 7 has no boss spawn and no battle. After the same wait, the marker moves to
                // stop 8 and the location becomes 18.
                if (!_isEventProcessing)
                {
                    _isEventProcessing = true;
                    Confirm.YON = false;
                    yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                    _targetChild.transform.SetParent(_targetChild8.transform);
                    _targetChild.transform.position = _progress8.transform.position;
                    DataManager.Instance.gameData.currentLocation = 18;
                    EventSQL.YON = false;
                    _isEventProcessing = false;
                }
                _isEventProcessing = false;
            }
            else
            {
                PositionUpdate();
            }

            // Stop 8 has no processing flag and no reparenting. Every pass that finds the marker
            // here clears Confirm.YON, waits again and reloads the War scene with location 18.
            if (HasChildInTree(_progress8, _targetChild) == true)
            {
                Confirm.YON = false;
                yield return new WaitUntil(() => EventSQL.YON == false && Confirm.YON == true);
                DataManager.Instance.gameData.currentLocation = 18;
                EventSQL.War();
            }

            // Holds here while paused, so no stop is rechecked until isPaused is false.
            while (isPaused)
            {
                yield return null;
            }
            yield return null; // 等待下一帧
        }
    }

    /// <summary>
    /// Returns true when targetChild is the parent itself or any descendant, including inactive
    /// ones because of the true argument. A null on either side returns false, which sends the
    /// caller to PositionUpdate.
    /// </summary>
    bool HasChildInTree(GameObject parent, GameObject targetChild)
    {
        // 校验输入
        if (parent == null || targetChild == null)
            return false;

        // 获取所有子物体（包括深层级）
        Transform[] allChildren = parent.GetComponentsInChildren<Transform>(true);

        // 遍历检查每个子物体
        foreach (Transform child in allChildren)
        {
            if (child.gameObject == targetChild)
                return true;
        }
        return false;
    }

    //进度条位置更新
    public void PositionUpdate()
    {
        // Each location code from 11 to 18 picks Progress1 to Progress8. The parent comes from a
        // name lookup, which throws if that object is inactive or missing, while the position
        // comes from the matching Inspector field. Any other value leaves the marker where it is.
        if (DataManager.Instance.gameData.currentLocation == 11)
        {
            // Passing true keeps the world position while reparenting; the next line then moves
            // the marker onto the stop.
            _targetChild.transform.SetParent(GameObject.Find("Progress1").transform, true);
            _targetChild.transform.position = _progress1.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 12)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress2").transform, true);
            _targetChild.transform.position = _progress2.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 13)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress3").transform, true);
            _targetChild.transform.position = _progress3.transform.position;

        }
        else if (DataManager.Instance.gameData.currentLocation == 14)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress4").transform, true);
            _targetChild.transform.position = _progress4.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 15)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress5").transform, true);
            _targetChild.transform.position = _progress5.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 16)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress6").transform, true);
            _targetChild.transform.position = _progress6.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 17)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress7").transform, true);
            _targetChild.transform.position = _progress7.transform.position;
        }
        else if (DataManager.Instance.gameData.currentLocation == 18)
        {
            _targetChild.transform.SetParent(GameObject.Find("Progress8").transform, true);
            _targetChild.transform.position = _progress8.transform.position;
        }
    }
}
