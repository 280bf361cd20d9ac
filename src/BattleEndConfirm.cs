using UnityEngine;
using UnityEngine.SceneManagement;
public class BattleEndConfirm : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //战斗结束，确认在地图中
    public void Confirm()
    {
        // Goes to the scene name stored in the static Chang.sceneName1.
        SceneManager.LoadScene(Chang.sceneName1);
    }
}
