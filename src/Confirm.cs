using UnityEngine;

public class Confirm : MonoBehaviour
{
     public GameObject Panel;
     public GameObject firstLocation;
     public GameObject Cover;
    /// <summary>
    /// Static flag set once the panel is dismissed; it stays true for the rest of the session.
    /// </summary>
    public static bool YON = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void DownPanel()
    {
        firstLocation.SetActive(false);
        Panel.SetActive(false);
        Cover.SetActive(false);
        //设置战斗暂停状态
        YON = true;
        // Clears the pause when the panel is closed.
        Forward.isPaused = false;
    }
}
