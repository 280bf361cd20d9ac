/*
 * Raises the player's card points when a battle is resolved, through detect, which TurnEnd's
 * OnBattleTriggered calls while the icon is enabled. Where the icon sits decides its reach. Under
 * PlayerAbnormalStateZone it boosts every combat zone that holds a card; under Zone1 to Zone4 it
 * boosts only the matching slot. Each boost adds strength to the static TurnEnd.CardPoint_n, and
 * only when that value is above zero.
 */
using UnityEngine;

public class AttackUP : MonoBehaviour
{
    private TurnEnd turnEnd;
    private AbnormalInformation abnormalInformation;
    private GameObject parent;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        turnEnd = FindObjectOfType<TurnEnd>();
        // The parent is read once, so the icon must have a parent when it wakes, and moving it
        // later does not change which slots it boosts.
        parent = this.gameObject.transform.parent.gameObject;
    }

    void OnEnable()
    {
        // 向TurnEnd的事件订阅方法
        if (turnEnd != null)
        {
            // Subscribed in OnEnable and removed in OnDisable, so a disabled icon stops boosting
            // until it is enabled again.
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
            // A missing zone counts as holding no card, so its slot gets no boost.
            return false;
        }

        //返回子对象数量
        return targetA.transform.childCount > 0;
    }
    
    // 检测攻击力上升效果的方法
    public void detect()
    {
        Debug.Log("攻击力上升");
        // Example: strength 2, with slot 1 at 5 points and slot 2 at 0, gives slot 1 7 points;
        // slot 2 stays 0, because a card with no points is never boosted.
        if (parent.name == "PlayerAbnormalStateZone")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                if (TurnEnd.CardPoint_1 > 0)
                    TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + abnormalInformation.strength;
            }

            if (CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                if (TurnEnd.CardPoint_2 > 0)
                    TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + abnormalInformation.strength;
            }

            if (CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                if (TurnEnd.CardPoint_3 > 0)
                    TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + abnormalInformation.strength;
            }

            if (CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                if (TurnEnd.CardPoint_4 > 0)
                    TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + abnormalInformation.strength;
            }
        }

        // These per-slot boosts are separate from the player-wide one, so a player-wide icon and a
        // slot icon can both raise the same slot in one battle.
        if (parent.name == "Zone1")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1) && TurnEnd.CardPoint_1 > 0)
            {
                TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + abnormalInformation.strength;
            }
        }

        if (parent.name == "Zone2")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone2) && TurnEnd.CardPoint_2 > 0)
            {
                TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + abnormalInformation.strength;
            }
        }

        if (parent.name == "Zone3")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone3) && TurnEnd.CardPoint_3 > 0)
            {
                TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + abnormalInformation.strength;
            }
        }

        if (parent.name == "Zone4")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone4) && TurnEnd.CardPoint_4 > 0)
            {
                TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + abnormalInformation.strength;
            }
        }
    }
}
