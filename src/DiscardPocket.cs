/*
 * Displays the discard pile. DisplaysDeck shows the panel, rebuilds one non-draggable card for
 * each nonzero id in gameData.currentDiscardPocket under cardParent, and then shows the cover.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiscardPocket : MonoBehaviour
{
    public GameObject discardPocketPanel;
    public GameObject cover;
    private CardDrag _CardDrag;
    public GameObject cardParent;
    [SerializeField] GameObject DiscardPocketPanelCard;

    /// <summary>
    /// Returns the live list inside DataManager's gameData. It starts as 200 zeros, so a new run
    /// shows an empty panel.
    /// </summary>
    private List<int> currentDiscardPocket => DataManager.Instance.gameData.currentDiscardPocket;

    public static List<int> CurrentDiscardPocket
    {
        get { return DataManager.Instance.gameData.currentDiscardPocket; }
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
        discardPocketPanel.SetActive(true);
        DeleteCard();
        cover.SetActive(true);
    }
    public void DeleteCard()
    {

        // Clearing happens under DiscardPocketPanelCard, while new cards go under cardParent.
        foreach (Transform child in DiscardPocketPanelCard.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < currentDiscardPocket.Count; i++)
        {
            // Zeros mark empty slots. With entries 0, 7, 0, 2, only ids 7 and 2 get a card.
            if (currentDiscardPocket[i] != 0)
            {
                // 从Resources文件夹中加载预制体
                GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
                temporaryCards.GetComponent<ThisCard>().thisId = currentDiscardPocket[i];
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
