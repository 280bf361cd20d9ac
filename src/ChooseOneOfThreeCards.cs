/*
 * Offers the player a pick of cards. Start draws up to three card ids from CardSQL.CardSql into
 * SelectCardList, and SelectCard opens the panel and spawns one non-draggable card per id. Update
 * then watches the row. After the row is opened and drops below three children, Update destroys
 * the remaining cards and hides the panel. Once YON has been set by the spawn, it then destroys
 * its own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseOneOfThreeCards : MonoBehaviour
{
    public GameObject SCP;
    public GameObject selectCardPanel;
    public GameObject C;
    public GameObject cover;
    public GameObject SelectCardAlignment;
    private CardDrag _CardDrag;
    private ThisCard _ThisCard;
    private bool YON;
    private bool open;

    public List<int> SelectCardList = new List<int>();

    private void Awake()
    {

    }

    void Start()
    {
        SCP = GameObject.Find("SCP");
        C = GameObject.Find("C");
        // Transform.Find also finds inactive children, unlike GameObject.Find, so the panel and
        // the cover can be located while they are hidden.
        selectCardPanel = SCP.transform.Find("SelectCardPanel").gameObject;
        cover = C.transform.Find("Cover").gameObject;
        SelectCardAlignment = GameObject.Find("SelectCardAlignment");
        GetRandomItems(CardSQL.CardSql, 3);
    }

    void Update()
    {
        // All references are looked up again every frame. Objects named SCP and C must therefore
        // be active and have these children, or the transform access on a null result throws.
        SCP = GameObject.Find("SCP");
        C = GameObject.Find("C");
        selectCardPanel = SCP.transform.Find("SelectCardPanel").gameObject;
        cover = C.transform.Find("Cover").gameObject;
        SelectCardAlignment = GameObject.Find("SelectCardAlignment");
        if (SelectCardAlignment != null && open)
        {
            // 已选走一张卡牌后清空剩余卡牌并关闭面板
            if (SelectCardAlignment.transform.childCount < 3)
            {
                for (int i = SelectCardAlignment.transform.childCount - 1; i >= 0; i--)
                {
                    Destroy(SelectCardAlignment.transform.GetChild(i).gameObject);
                }
                selectCardPanel.SetActive(false);
            }
            if (!selectCardPanel.activeSelf && YON)
            {
                Destroy(gameObject);
            }
        }
    }

    public void SelectCard()
    {
        // GameObject.Find skips inactive objects, so showing the panel first lets
        // SelectCardAlignment be found if it sits inside that panel.
        selectCardPanel.SetActive(true);
        SCP = GameObject.Find("SCP");
        selectCardPanel = SCP.transform.Find("SelectCardPanel").gameObject;
        SelectCardAlignment = GameObject.Find("SelectCardAlignment");
        cover.SetActive(true);
        C = GameObject.Find("C");
        cover = C.transform.Find("Cover").gameObject;
        DeleteCard();
        open = true;
    }

    // 从卡牌库中随机抽取指定数量的卡牌ID
    private void GetRandomItems(List<Card.CardAttribute> sourceList, int count)
    {
        SelectCardList.Clear();
        List<Card.CardAttribute> candidates = new List<Card.CardAttribute>(sourceList);
        // Ids 9, 10 and 11 are never offered.
        candidates.RemoveAll(card => card.id == 9 || card.id == 10 || card.id == 11);
        List<int> ids = new List<int>();
        foreach (Card.CardAttribute card in candidates)
        {
            ids.Add(card.id);
        }
        for (int i = 0; i < count && ids.Count > 0; i++)
        {
            int index = Random.Range(1, ids.Count);
            int pickedId = ids[index];
            SelectCardList.Add(pickedId);
            // Removing each picked id keeps a single draw free of repeats. The loop also stops
            // early once no ids remain.
            ids.RemoveAt(index);
        }
        Debug.Log("选中的卡牌ID: " + string.Join("", SelectCardList));
    }

    private void DeleteCard()
    {
        foreach (Transform child in SelectCardAlignment.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < SelectCardList.Count; i++)
        {
            if (SelectCardList[i] != 0)
            {
                // 从Resources文件夹中加载预制体
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId = SelectCardList[i];
                // 创建新的卡牌实例
                GameObject newCard = Instantiate(temporaryCards, SelectCardAlignment.transform);
                newCard.name = "Card Variant";
                _CardDrag = newCard.GetComponent<CardDrag>();
                _CardDrag.enabled = false; // 禁用这个脚本，使得无法拖动
                _ThisCard = newCard.GetComponent<ThisCard>();
                Destroy(temporaryCards);
            }
        }
        YON = true;
    }
}
