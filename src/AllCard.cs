/*
 * Rebuilds a read-only view of the player's saved deck. DisplaysDeck shows the panel and the
 * cover. DeleteCard clears the old card objects and spawns one card for each nonzero id in the
 * shared deck list, with dragging turned off.
 */
using System.Collections.Generic;
using UnityEngine;
using static ArchiveRelated;

public class AllCard : MonoBehaviour
{
    public GameObject allCardPanel;
    public GameObject cover;
    CardDrag _CardDrag;
    public GameObject cardParent;
    [SerializeField] private GameObject DeckPanelCard;
    // 获取当前卡组的属性 
    private List<int> currentDeck
    {
        get { return DataManager.Instance.gameData.currentDeck; }
    }
    public static List<int> CurrentDeck
    {
        get { return DataManager.Instance.gameData.currentDeck; }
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
    /// 显示卡组与套牌装备界面
    /// </summary>
    public void DisplaysDeck()
    {
        allCardPanel.SetActive(true);
        DeleteCard();
        cover.SetActive(true);
    }
    /// <summary>
    /// 删除所有激活中的卡片
    /// </summary>
    public void DeleteCard()
    {
        foreach (Transform child in DeckPanelCard.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < currentDeck.Count; i++)
        {
            // A 0 marks an empty slot, as in a deck reset to 200 zeros, and it gets no card; for
            // example, [3, 0, 5] gives two cards.
            if (currentDeck[i] != 0)
            {
                // A temporary copy gets its id first, the visible card is cloned from it under
                // cardParent, and the temporary copy is destroyed afterwards.
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId=currentDeck[i];
                GameObject newCard = Instantiate(temporaryCards, cardParent.transform);
                _CardDrag = newCard.GetComponent<CardDrag>();
                newCard.name = "Card Variant";
                _CardDrag.enabled = false;

                Destroy(temporaryCards);
            }
        }

    }
}
