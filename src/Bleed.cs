/*
 * Costs the player health for every card sent into battle. While the icon is enabled, TurnEnd's
 * OnBattleTriggered calls detect. For an icon under PlayerAbnormalStateZone, detect subtracts
 * strength from BattleSystem.playerHP once per combat zone that holds a card. It then copies the
 * result into DataManager's saved data.
 */
using UnityEngine;

public class Bleed : MonoBehaviour
{
    private TurnEnd turnEnd;
    private AbnormalInformation abnormalInformation;
    private GameObject parent;
    private GameObject myCombatZone1;
    private GameObject myCombatZone2;
    private GameObject myCombatZone3;
    private GameObject myCombatZone4;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        turnEnd = FindObjectOfType<TurnEnd>();
        parent = this.gameObject.transform.parent.gameObject;
        // These name lookups are used in detect only as a presence check, while the cards are
        // counted on BattleSystem's own zone references; a zone not found at Awake never bleeds.
        myCombatZone1 = GameObject.Find("MyCombatZone1");
        myCombatZone2 = GameObject.Find("MyCombatZone2");
        myCombatZone3 = GameObject.Find("MyCombatZone3");
        myCombatZone4 = GameObject.Find("MyCombatZone4");
    }

    void OnEnable()
    {
        // 向TurnEnd的事件订阅方法
        if (turnEnd != null)
        {
            turnEnd.OnBattleTriggered += detect;
        }
    }

    void Update()
    {
    }

    void OnDisable()
    {
        // 取消事件订阅，避免内存泄漏
        if (turnEnd != null)
        {
            turnEnd.OnBattleTriggered -= detect;
        }
    }

    //用于检测指定对象是否有子对象
    public bool CheckChildrenExist(GameObject targetA)
    {
        //检查对象是否存在
        if (targetA == null)
        {
            return false;
        }

        //返回子对象数量
        return targetA.transform.childCount > 0;
    }

    // 每张出战的牌都会使玩家流血
    private void detect()
    {
        // Example: strength 2 with cards in three zones takes HP from 30 to 24. Icons under any
        // other parent do nothing.
        if (parent.name == "PlayerAbnormalStateZone")
        {
            if (myCombatZone1 != null && CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                // The saved value is overwritten from playerHP rather than decremented separately,
                // so both values stay equal.
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }

            if (myCombatZone2 != null && CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }

            if (myCombatZone3 != null && CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }

            if (myCombatZone4 != null && CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }
        }
    }
}
