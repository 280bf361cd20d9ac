using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScrip : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
        
        // The listener is added in code, so also linking OnClick in the Inspector would run it
        // twice.
        this.GetComponent<Button>().onClick.AddListener(OnClick);
        
    }

    public void OnClick()
    {
        SceneManager.LoadScene("Level1");
    }
}
