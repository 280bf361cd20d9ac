using UnityEngine;
using UnityEngine.EventSystems;

public class SelectCard : MonoBehaviour, IPointerClickHandler
{
    private int id;

    private ThisCard thisCard;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clicking an offered card adds its id to the deck and removes it from the offer row, which
    /// makes ChooseOneOfThreeCards close the panel.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) // 实现点击接口
    {
        thisCard = this.GetComponent<ThisCard>();
        DataManager.Instance.gameData.currentDeck.Add(thisCard.id);
        Destroy(this.gameObject);
    }

}
