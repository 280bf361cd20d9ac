using UnityEngine;

public class SetUp : MonoBehaviour
{
    public GameObject SetUpPanel;
    public GameObject cover;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DisplaysSetUp()
    {
        
        // The cover is shown along with the panel to block clicks on the menu behind it.
        SetUpPanel.SetActive(true);
        cover.SetActive(true);
    }
}
