/*
 * Drives one card's display and behaviour. It copies the CardSQL entry at thisId into its fields
 * and UI, and while in play it switches its drag and selection components according to its
 * parent's name. In War, Awake enables CardDrag. Each frame the card hides its UnableSelectEffect
 * child in combat zones, turns dragging off while an active Cover exists, and enables SelectCard
 * only under SelectCardAlignment. A card placed under a Card object inside SelectCard adds its id
 * to the saved deck when clicked and then destroys itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ThisCard : MonoBehaviour
{
    // 属性入口
    public int id;
    public string cardName;
    public int point;
    [SerializeField] private int grade;
    private int eff;
    private Sprite sprite;
    public Image cardImage;
    private string effect;

    public Image typeImage;

    public TextMeshProUGUI nameText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI effectText;

    /// <summary>
    /// Index into CardSQL.CardSql. Set it before Start to choose the card shown, or through ThisId
    /// afterwards so the display refreshes.
    /// </summary>
    public int thisId; // 卡片外部编辑标签
    private string currentSceneName;
    private CardDrag _CardDrag;
    private bool changethisId = false;
    private string childUnableSelectEffect = "UnableSelectEffect";

    private GameObject parent;
    private GameObject cover;
    private SelectCard selectCard;
    void Awake()
    {
        selectCard = GetComponent<SelectCard>();
        currentSceneName = SceneManager.GetActiveScene().name;
        if (currentSceneName == "War")
        {
            _CardDrag = GetComponent<CardDrag>();
            _CardDrag.enabled = true;
        }
    }

    void Start()
    {
        bool exists = GameObject.Find("SelectCard") != null;
        Canvas thisCanvas = GetComponent<Canvas>();
        if (exists)
        {
            changethisId = false;
        }
        // With changethisId false the card shows the entry at thisId; otherwise a random id is
        // drawn first.
        if (changethisId)
        {
            ReinitializeWithRandomID();
        }
        else
        {
            RefreshCardDisplay();
        }

        CardDisplay();
        if (thisCanvas != null)
        {
            thisCanvas.overrideSorting = false;
        }
        cardImage.preserveAspect = true;
    }

    void Update()
    {
        if (transform.parent != null)
        {
            // parent keeps the last non-null parent seen.
            parent = this.transform.parent.gameObject;
        }
        if (parent != null)
        {
            if (parent.name == "MyCombatZone1" || parent.name == "MyCombatZone2" || parent.name == "MyCombatZone3" || parent.name == "MyCombatZone4")
            {
                ToggleChild();
            }
        }
        cover = GameObject.Find("Cover");

        // An active Cover in War turns dragging off. Otherwise dragging is turned back on only in
        // the hand or a combat zone; anywhere else it keeps its last state.
        if (currentSceneName == "War" && cover != null && cover.activeInHierarchy)
        {
            _CardDrag.enabled = false;
        }
        else if (transform.parent.name == "Hand area" || transform.parent.name == "MyCombatZone1" || transform.parent.name == "MyCombatZone2"
                 || transform.parent.name == "MyCombatZone3" || transform.parent.name == "MyCombatZone4")
        {
            _CardDrag.enabled = true;
        }

        if (parent.name == "SelectCardAlignment")
        {
            selectCard.enabled = true;
        }
        else if (parent.name != "SelectCardAlignment")
        {
            selectCard.enabled = false;
        }
    }

    /// <summary>
    /// Passes the card data's id, not thisId, as the effect id.
    /// </summary>
    public void OnEffectSelected()
    {
        EffectSQL.ExecuteEffect(id, this);
    }

    private void CardDisplay()
    {

        Card.CardAttribute card = CardSQL.CardSql[thisId];
        CannotSelectCards();
    }

    /// <summary>
    /// Only a card whose parent is Card and whose grandparent is SelectCard gets the AddDeck click
    /// handler; Start makes this check once.
    /// </summary>
    private void CannotSelectCards()
    {
        var parent = transform.parent;
        if (parent != null && parent.parent != null && parent.parent.name == "SelectCard" && parent.name == "Card")
        {
            controlCardButton();
        }
    }

    private void controlCardButton()
    {
        Button btn = this.GetComponent<Button>();
        btn.onClick.AddListener(AddDeck);
    }

    public void AddDeck()
    {
        int cardId = this.GetComponent<ThisCard>().id;
        // Fills the first zero slot of the saved deck, or adds the card when there is none.
        if (!DataManager.Instance.gameData.currentDeck.Contains(0)) DataManager.Instance.gameData.currentDeck.Add(cardId);
        // For example, [1,2,0,0] with id 5 becomes [1,2,5,0], and [1,2] becomes [1,2,5].
        for (int i = 0; i < DataManager.Instance.gameData.currentDeck.Count; i++)
        {
            if (DataManager.Instance.gameData.currentDeck[i] == 0)
            {
                DataManager.Instance.gameData.currentDeck[i] = cardId;
                break;
            }
        }

        string status = string.Join(", ", DataManager.Instance.gameData.currentDeck);
        Debug.Log($"当前卡组状态：[{status}]");

        // Removing the clicked card means it cannot be added a second time.
        Destroy(this.gameObject);
    }

    // 访问thisId的公共属性
    public int ThisId
    {
        get { return thisId; }
        set
        {
            // Only a changed value triggers a refresh; writing the thisId field directly, as the
            // spawning code does, leaves the refresh to Start.
            if (thisId != value)
            {
                thisId = value;
                RefreshCardDisplay();
            }
        }
    }

    // 随机初始化方法
    public void ReinitializeWithRandomID()
    {
        // The int overload excludes the upper bound, so ids run from 1 to Count-1 and entry 0 is
        // never drawn.
        thisId = UnityEngine.Random.Range(1, CardSQL.CardSql.Count);
        RefreshCardDisplay();
    }

    // 刷新卡片显示
    private void RefreshCardDisplay()
    {
        // 验证ID有效性
        if (thisId >= CardSQL.CardSql.Count || thisId < 0)
        {
            Debug.LogError($"Invalid card ID:{thisId}");
            return;
        }

        // 获取并应用卡片数据
        var cardData = CardSQL.CardSql[thisId];
        id = cardData.id;
        cardName = cardData.cardName;
        point = cardData.point;
        grade = cardData.grade;
        effect = cardData.effect;
        sprite = cardData.cardImage;

        // 更新UI组件
        cardImage.sprite = sprite;
        nameText.text = cardName.ToString();
        pointText.text = point.ToString();
        effectText.text = effect.ToString();
    }
    /// <summary>
    /// Update calls this every frame while the card sits in a combat zone; it does nothing when the
    /// child is absent.
    /// </summary>
    public void ToggleChild()
    {
        // 获取指定子物体
        Transform child = transform.Find(childUnableSelectEffect);

        if (child != null)
        {
            // 隐藏该子物体
            child.gameObject.SetActive(false);
        }
    }
}
