using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnMainMenu1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //返回首页
    public void ReturnStart()
    {
        SceneManager.LoadScene("Start");
        // Saves and then reloads straight away, so the next scene gets the data back from disk.
        ArchiveRelated.SaveData();
        ArchiveRelated.LoadData();
    }
}
