/*
 * Shows the cards still left in the battle deck on a panel, with a cover raised behind it. Update
 * re-reads BattleSystem.currentDeck1 each frame because BattleSystem assigns a new list to that
 * field when a battle is set up and when the deck is rebuilt, which would leave the list taken by
 * the field initializer out of date.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleDeck : MonoBehaviour
{
    public GameObject deckPanel;//卡组面板
    public GameObject cover;//盖住的背景，用于限制玩家操作
    private CardDrag _CardDrag;
    public GameObject cardParent;
    private List<int> currentDeck1 = BattleSystem.currentDeck1;
    [SerializeField]
    private GameObject DeckPanelCard; // 待生成卡牌的父物体
    /// <summary>
    /// 将最新的卡组数据加载到动态卡组中
    /// </summary>
    private List<int> currentDeck => DataManager.Instance.gameData.currentDeck;
    public static List<int> CurrentDeck { get => DataManager.Instance.gameData.currentDeck; }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        currentDeck1 = BattleSystem.currentDeck1;

    }

    /// <summary>
    /// 卡组面板显示方法   
    /// </summary>
    public void DisplaysDeck()
    {
        
        deckPanel.SetActive(true);//打开卡组面板
        DeleteCard();//清扫之前的卡牌碎片
        cover.SetActive(true);//激活背景
        
    }
    /// <summary>
    /// 执行批量销毁
    /// </summary>
    public void DeleteCard()
    {
        foreach (Transform child in DeckPanelCard.transform)
        {
            Destroy(child.gameObject);
        }
        // Zero marks a drawn card, so only the remaining ids get a card; e.g. [3, 0, 5] builds two
        // cards.
        for (int i = 0; i < currentDeck1.Count; i++)
        {
            if (currentDeck1[i] != 0)
            {
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId = currentDeck1[i];

                GameObject newCard = Instantiate(temporaryCards, cardParent.transform);
                _CardDrag = newCard.GetComponent<CardDrag>();
                newCard.name = "Card Variant";
                // Dragging is switched off so these panel copies cannot be moved.
                _CardDrag.enabled = false;
                Destroy(temporaryCards);
            }
        }


    }
}
