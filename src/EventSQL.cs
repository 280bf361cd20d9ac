/*
 * Opens the encounter panel and reports its state to other scripts. Each creature method logs a
 * line and calls OpenPanel, which clears firstLocation, shows it together with the panel and
 * cover, and sets Forward.isPaused. Update copies the panel's active state into static YON every
 * frame, and Forward waits for YON to be false. War loads the War scene in Single mode, replacing
 * the scenes that are loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventSQL : MonoBehaviour
{
    public GameObject EventPanel;
    public GameObject Cover;
    public static bool YON;
    public GameObject firstLocation;

    private void Update()
    {
        // YON follows activeInHierarchy, so hiding any parent of EventPanel also reads as closed.
        if (EventPanel.activeInHierarchy == true)
        {
            YON = true;
        }
        else if (EventPanel.activeInHierarchy == false)
        {
            YON = false;
        }
    }

    private void OpenPanel()
    {
        foreach (Transform child in firstLocation.transform)
        {
            Destroy(child.gameObject);
        }
        firstLocation.SetActive(true);
        EventPanel.SetActive(true);
        Cover.SetActive(true);
        Forward.isPaused = true;

    }



    public static void War()
    {
        Debug.Log("发生战斗");
        SceneManager.LoadScene("War", LoadSceneMode.Single);
    }

    public void Slime()
    {
        Debug.Log("史莱姆对话");
        OpenPanel();
    }

    public void GreenWingedBug()
    {
        Debug.Log("绿翅虫对话");
        OpenPanel();
    }

    public void GoblinEngineer()
    {
        Debug.Log("哥布林工程师对话");
        OpenPanel();
    }

    public void RockyStatue()
    {
        Debug.Log("磐岩魔像对话");
        OpenPanel();
    }

    public void WhiteWolf()
    {
        Debug.Log("白狼对话");
        OpenPanel();
    }

    public void OrcCommander()
    {
        Debug.Log("兽人督军");
        OpenPanel();
    }

    public void PumpkinMonster()
    {
        Debug.Log("南瓜怪对话");
        OpenPanel();
    }

    public void Vampire()
    {
        Debug.Log("吸血鬼对话");
        OpenPanel();
    }
}
