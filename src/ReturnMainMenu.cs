/*
 * Returns to the "Start" scene and resets the run's saved data and several static battle flags, so
 * a new run begins from defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
public class ReturnMainMenu : MonoBehaviour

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
        // LoadScene finishes on a later frame, so the reset below still runs in this scene before
        // the switch.
        SceneManager.LoadScene("Start");
        ResetGameData();
    }


    /// <summary>
    /// 重置游戏数据
    /// </summary>
    public void ResetGameData()
    {
         DataManager.Instance.gameData.currentDeck.Clear();                                                  //*******卡组********** 
         // Refilled with 200 zeros rather than left empty, which keeps 200 slots where 0 means no
         // card.
         DataManager.Instance.gameData.currentDeck.AddRange(Enumerable.Repeat(0, 200));
         DataManager.Instance.gameData.currentDiscardPocket.Clear();
         DataManager.Instance.gameData.currentDiscardPocket.AddRange(Enumerable.Repeat(0, 200));              
         DataManager.Instance.gameData.playerHp = 30;                                                        //*******血量********* 
         DataManager.Instance.gameData.currentLocation = 11;                                                 //*******位置*********
                                                                                                             //挂盾游戏默认属性仍存在
        BattleSystem.Shields = 0;
        // Static fields keep their values across scene loads, so they are reset here by hand.
        Chang.YON=true;
        BOSSManager.One = false;
    }
}
