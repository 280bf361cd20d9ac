/*
 * A bomb status that the player defuses by clearing stitches. Each frame it looks for a child
 * named TakeOutStitches under Zone1 to Zone4, and once all four are gone it destroys itself and
 * marks itself defused. If it is instead destroyed undefused with number at zero or below, as
 * happens when AbnormalManager runs out its layers, it deals strength damage to the player. The -1
 * execution order runs its Update before scripts with the default order.
 */
using UnityEngine;

[DefaultExecutionOrder(-1)]
public class Goblinbomb : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;
    private GameObject zone1;
    private GameObject zone2;
    private GameObject zone3;
    private GameObject zone4;
    private Transform battleTakeOutStitches_1;
    private Transform battleTakeOutStitches_2;
    private Transform battleTakeOutStitches_3;
    private Transform battleTakeOutStitches_4;
    // 是否因拆线完成而销毁
    private bool YON;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        zone1 = GameObject.Find("Zone1");
        zone2 = GameObject.Find("Zone2");
        zone3 = GameObject.Find("Zone3");
        zone4 = GameObject.Find("Zone4");
        // OnDestroy reads YON to tell the defused path apart from the path where the layers run
        // out.
        YON = false;
    }

    void Start()
    {
    }

    void Update()
    {
        // The lookups are repeated each frame because TakeOutStitches destroys these children, and
        // Find returns null once a child is gone; zone1 to zone4 must exist, or these calls throw.
        battleTakeOutStitches_1 = zone1.transform.Find("TakeOutStitches");
        battleTakeOutStitches_2 = zone2.transform.Find("TakeOutStitches");
        battleTakeOutStitches_3 = zone3.transform.Find("TakeOutStitches");
        battleTakeOutStitches_4 = zone4.transform.Find("TakeOutStitches");

        // 所有拆线都完成后炸弹解除
        if (battleTakeOutStitches_1 == null && battleTakeOutStitches_2 == null && battleTakeOutStitches_3 == null && battleTakeOutStitches_4 == null)
        {
            Debug.Log("销毁！！！");
            YON = true;
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        // When it is destroyed with layers still left, the bomb does not go off.
        if (abnormalInformation != null && abnormalInformation.number <= 0 && !YON)
        {
            ExecuteBombEffect();
        }
    }

    private void ExecuteBombEffect()
    {
        Debug.Log(string.Format("炸弹触发! 强度={0}, 防御={1}, 护盾={2}", abnormalInformation.strength, TurnEnd.playerDefense, BattleSystem.playerShields));

        // Damage is strength minus playerDefense, floored at 0. Example: strength 10 and defense 3
        // with no shield take 7 off the saved HP. Only DataManager's playerHp changes here, not
        // BattleSystem.playerHP.
        if (BattleSystem.playerShields == 0)
        {
            Debug.Log("扣血");
            TurnEnd.playerDamageTaken = abnormalInformation.strength - TurnEnd.playerDefense;
            if (TurnEnd.playerDamageTaken < 0)
            {
                TurnEnd.playerDamageTaken = 0;
            }
            DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp - TurnEnd.playerDamageTaken;
            Debug.Log("情况1");
            Debug.Log(BattleSystem.playerHP);
        }

        if (BattleSystem.playerShields != 0)
        {
            // A negative shield is treated as none: it is reset to 0, and the full damage goes to
            // HP.
            if (BattleSystem.playerShields < 0)
            {
                BattleSystem.playerShields = 0;
                TurnEnd.playerDamageTaken = abnormalInformation.strength - TurnEnd.playerDefense;
                if (TurnEnd.playerDamageTaken < 0)
                {
                    TurnEnd.playerDamageTaken = 0;
                }
                DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp - TurnEnd.playerDamageTaken;
            }

            if (BattleSystem.playerShields > 0)
            {
                if (abnormalInformation.strength > 0)
                {
                    TurnEnd.playerDamageTaken = abnormalInformation.strength - TurnEnd.playerDefense;
                    if (TurnEnd.playerDamageTaken < 0)
                    {
                        TurnEnd.playerDamageTaken = 0;
                    }
                    BattleSystem.playerShields -= TurnEnd.playerDamageTaken;
                }

                // Overflow passes on to HP. Example: shield 4 and damage 7 leave -3, which is
                // added to HP, taking 3 off it, and the shield is set to 0.
                if (BattleSystem.playerShields < 0)
                {
                    DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp + BattleSystem.playerShields;
                    BattleSystem.playerShields = 0;
                }
            }
        }
    }
}
