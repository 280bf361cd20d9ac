/*
 * Drains the player's health in battle unless the slot the icon sits on holds a strong enough
 * card. While the icon is enabled, TurnEnd's OnBattleTriggered calls detect. For an icon under
 * ZoneN, detect subtracts strength from BattleSystem.playerHP when MyCombatZoneN holds no card or
 * when TurnEnd.CardPoint_N is 3 or less. It then copies HP into DataManager's saved data, and an
 * icon under any other parent does nothing.
 */
using UnityEngine;

public class Parasitism : MonoBehaviour
{
    private TurnEnd turnEnd;
    private AbnormalInformation abnormalInformation;
    private Transform parentTransform;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        turnEnd = FindObjectOfType<TurnEnd>();
        // The parent is read once, so the icon must have a parent when it wakes, and only its name
        // at the time of each battle is compared.
        parentTransform = this.transform.parent;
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
            // A missing zone counts as holding no card, which drains health.
            return false;
        }

        //返回子对象数量
        return targetA.transform.childCount > 0;
    }

    // 对应位置没有出牌或点数不超过3时扣血
    public void detect()
    {
        // Example: with strength 2, a slot 1 card worth 3 points costs 2 HP, a card worth 4 costs
        // nothing, and an empty slot costs 2. Because of the else-if chain, an icon affects at
        // most one slot.
        if (parentTransform.name == "Zone1")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                if (TurnEnd.CardPoint_1 <= 3)
                {
                    BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                }
            }
            else
            {
                // An empty slot is punished the same way as a weak card.
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }
        }
        else if (parentTransform.name == "Zone2")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                if (TurnEnd.CardPoint_2 <= 3)
                {
                    BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                }
            }
            else
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }
        }
        else if (parentTransform.name == "Zone3")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                if (TurnEnd.CardPoint_3 <= 3)
                {
                    BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                }
            }
            else
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }
        }
        else if (parentTransform.name == "Zone4")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                if (TurnEnd.CardPoint_4 <= 3)
                {
                    BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                }
            }
            else
            {
                BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
            }
        }
    }
}
