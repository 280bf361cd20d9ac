using UnityEngine.UI;
using UnityEngine;

public class ExitScrip : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(OnExitGame);
    }


    /// <summary>
    /// 退出游戏公共方法
    /// </summary>
    public void OnExitGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
