/*
 * Shows the player's current deck: DisplaysDeck opens the panel, rebuilds the card views and shows
 * the cover. Both deck properties return the live list stored in DataManager.Instance.gameData, so
 * nothing is copied and later changes appear on the next rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour
{
    public GameObject allCardPanel;
    public GameObject cover;
    private CardDrag _CardDrag;
    public GameObject cardParent;
    [SerializeField] GameObject DeckPanelCard;

    private List<int> currentDeck => DataManager.Instance.gameData.currentDeck;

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

    public void DisplaysDeck()
    {
        allCardPanel.SetActive(true);
        DeleteCard();
        cover.SetActive(true);
    }
    public void DeleteCard()
    {

        // Old children are removed from DeckPanelCard, while new cards are parented to cardParent.
        foreach (Transform child in DeckPanelCard.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < currentDeck.Count; i++)
        {
            // Zero entries are skipped. For example, a deck of 3, 0, 5 produces two cards, with
            // ids 3 and 5, each with dragging disabled.
            if (currentDeck[i] != 0)
            {
                // 从Resources文件夹中加载预制体
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId = currentDeck[i];
                // 创建新的卡牌实例
                GameObject newCard = Instantiate(temporaryCards, cardParent.transform);
                _CardDrag = newCard.GetComponent<CardDrag>();
                _CardDrag.enabled = false; // 禁用这个脚本，使得无法拖动
                                           //命名
                newCard.name = "Card Variant";
                Destroy(temporaryCards);
            }
        }
    }
}
