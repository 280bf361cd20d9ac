/*
 * A stitch marker on a zone, removed when the player puts a 0-point card into the matching slot.
 * detect checks for that card and destroys the marker, and Goblinbomb counts markers by their
 * object name. The marker subscribes to OnBattleTriggered in Start and unsubscribes in OnDestroy.
 * While the enemy-turn-end flag is set, it also checks directly.
 */
using UnityEngine;

public class TakeOutStitches : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;
    private GameObject parent;
    private TurnEnd turnEnd;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        parent = this.gameObject.transform.parent.gameObject;
        turnEnd = FindObjectOfType<TurnEnd>();
    }

    void Start()
    {
        // 向TurnEnd的事件订阅方法
        if (turnEnd != null)
        {
            turnEnd.OnBattleTriggered += detect;
        }
    }

    void Update()
    {
        // Strength is forced to 999 every frame, so AbnormalManager never removes the marker for
        // low strength; only running out of layers or detect ends it.
        abnormalInformation.strength = 999;
        if (TurnEnd._EnemyTurnEnd == true)
        {
            // After the first enemy turn end the marker stops listening to the event, since Start
            // does not run again; only these direct checks remain.
            turnEnd.OnBattleTriggered -= detect;
            detect();
        }
    }

    void OnDestroy()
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

    // 对应位置出牌且点数为0时拆线
    public void detect()
    {
        // Example: under Zone2, a card in MyCombatZone2 with 0 points destroys the marker, while 1
        // point or an empty slot keeps it.
        if (parent.name == "Zone1")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1) && TurnEnd.CardPoint_1 == 0)
            {
                Debug.Log("一号位拆线");
                Destroy(this.gameObject);
            }
        }

        if (parent.name == "Zone2")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone2) && TurnEnd.CardPoint_2 == 0)
            {
                Debug.Log("二号位拆线");
                Destroy(this.gameObject);
            }
        }

        if (parent.name == "Zone3")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone3) && TurnEnd.CardPoint_3 == 0)
            {
                Debug.Log("三号位拆线");
                Destroy(this.gameObject);
            }
        }

        if (parent.name == "Zone4")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone4) && TurnEnd.CardPoint_4 == 0)
            {
                Debug.Log("四号位拆线");
                Destroy(this.gameObject);
            }
        }
    }
}
