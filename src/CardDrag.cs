/*
 * Lets a hand card be hovered for a larger preview and dragged onto a combat zone. Hovering saves
 * the card's position, scale, parent and sorting order, then enlarges it. Dragging turns off the
 * hand's layout and moves the card under the pointer. On drop the card becomes a child of the
 * first tagged zone under the pointer that holds no "Card"-tagged child; otherwise it restores the
 * saved state and returns to its old hand slot.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

//选卡
[RequireComponent(typeof(RectTransform), typeof(Canvas))]
public class CardDrag : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Static, so one switch controls the preview on every card at once.
    /// </summary>
    public static bool EnablePreview = true; //预览开关，调试用
    private RectTransform rectTransform;// 当前卡牌的RectTransform组件
    private GameObject handArea; // 手牌位置  

    public bool dragging; // 是否开始拖动标志
    private List<RectTransform> targetAreas = new List<RectTransform>(); // 拖动目标区域数组

    private float upmove;                      // 选牌时上浮偏移量
    private Canvas cv;                        // 当前卡牌的Canvas组件
    private Vector3 savePos;                // 保存初始位置
    private Transform originalParent;     // 初始父物体
    private Vector3 originalScale;       // 初始缩放大小
    private int saveOrder = 1;
    private int originalSiblingIndex;    // 初始父物体中的子物体索引

    public GameObject information;



    Vector2 originalPosition; // 保存初始位置

    /// <summary>
    /// The hand is found by the exact name "Hand area", so that object must exist and be active
    /// when the card awakes.
    /// </summary>
    void Awake()
    {
        // 获取组件对象
        if(GetComponent<Canvas>()!=null)
        {
            cv = GetComponent<Canvas>();
        }
        
        rectTransform = GetComponent<RectTransform>();

        handArea = GameObject.Find("Hand area");
    }

    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// 开始拖拽时，保存物体当前状态
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {



        //复制第一处布局禁用
        handArea.GetComponent<HorizontalLayoutGroup>().enabled = false;
        // Saved again at drag start, so a rejected drop restores this moment's state; with preview
        // on, that includes the 2.5 scale and sorting order 100.
        SaveCardState();

    }
    /// <summary>
    /// 启动了拖拽时，光标坐标所在最新位置
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

        Vector3 curMousePos;
        // The pointer's screen position is projected onto the card's own plane, and if the
        // projection fails the card stays where it was this frame.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out curMousePos))
            rectTransform.position = curMousePos;
    }

    /// <summary>
    /// 结束拖拽时，放入目标区域或返回手牌
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Turned back on first so the hand lays its cards out again whichever way the drop goes.
        handArea.GetComponent<HorizontalLayoutGroup>().enabled = true;

        // 检查是否将手牌拖到区域，是则对应发生操作
        RectTransform validTargetArea = FindFirstValidTargetArea(eventData.position);

        if (validTargetArea != null)
        {
            bool hasCardTag = false;
            // A zone counts as taken if any direct child is tagged "Card", and the dragged card
            // then goes back to the hand instead.
            foreach (RectTransform child in validTargetArea.transform)
            {
                if (child.CompareTag("Card"))
                {
                    hasCardTag = true;
                    break;
                }
            }

            if (hasCardTag)
            {
                LoadCardState();

                transform.SetParent(handArea.transform);

                // Restores the hand slot recorded in OnPointerEnter, so the card lands back
                // between the same neighbours.
                transform.SetSiblingIndex(originalSiblingIndex);
            }
            else
            {
                // 设置父物体为当前目标区域
                transform.SetParent(validTargetArea.transform);

            }
        }
        else
        {
            LoadCardState();

            transform.SetParent(handArea.transform);

            transform.SetSiblingIndex(originalSiblingIndex);
        }

    }
    /// <summary>
    /// 查找第一个包含有效目标区域
    /// </summary>
    private RectTransform FindFirstValidTargetArea(Vector2 screenPos)
    {
        // Zones are searched again on every drop, so zones shown during the battle are included;
        // the tag search does not find inactive ones.
        CollectTargetAreas();

        foreach (RectTransform targetArea in targetAreas)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(targetArea, screenPos))
            {
                return targetArea;
            }
        }

        return null;
    }

    /// <summary>
    /// 收集所有战斗区作为目标区域
    /// </summary>
    void CollectTargetAreas()
    {
        // 清空目标区域数组
        targetAreas.Clear();

        // 寻找目标区域
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("MyCombatZone");

        // 遍历查找到的GameObject并获取其RectTransform组件
        foreach (GameObject obj in objectsWithTag)
        {
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                targetAreas.Add(rectTransform);
            }
        }
    }

    #region 预览
    /// <summary>
    /// 鼠标指针进入UI区域
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {

        // Recorded before any drag so that both OnEndDrag and OnPointerExit can put the card back
        // at this index.
        originalSiblingIndex = transform.GetSiblingIndex();
        SaveCardState();

        if (EnablePreview)
        {
            StartPreView();
        }
    }
    /// <summary>
    /// 鼠标指针离开UI区域
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            EndPreView();
        }

        transform.SetSiblingIndex(originalSiblingIndex);

    }
    //显示预览
    void StartPreView()
    {
        //卡片大小变大
        transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        //将鼠标悬停的卡片放到最前显
        cv.sortingOrder = 100;
        information.SetActive(true);
    }
    /// <summary>
    /// Restores a fixed scale of 2 and sorting order 1, not the values saved by SaveCardState.
    /// </summary>
    void EndPreView()
    {
        //卡片大小恢复
        transform.localScale = new Vector3(2,2,2);

        //将遮挡关闭
        cv.sortingOrder = 1;

        information.SetActive(false);
    }

    private void SaveCardState()
    {
        // Each call overwrites the whole snapshot, so only the most recent save is ever restored.
        originalPosition = rectTransform.anchoredPosition;
        originalScale = transform.localScale;
        originalParent = transform.parent;
        saveOrder = cv.sortingOrder;
    }

    //恢复保存的状态
    private void LoadCardState()
    {
        rectTransform.anchoredPosition = originalPosition;
        transform.localScale = originalScale;
        transform.parent = originalParent;
        cv.sortingOrder = saveOrder;
    }
    #endregion
}
