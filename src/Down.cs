using UnityEngine;

public class Down : MonoBehaviour
{
    public GameObject upDown;
    public GameObject cover;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Hides the card preview and the cover that blocks clicks behind it.
    /// </summary>
    public void UpDown()
    {
        //卡牌预览关闭
        upDown.SetActive(false);
        cover.SetActive(false);
    }
}
