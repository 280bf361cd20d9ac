using UnityEngine;

/// <summary>
/// Player loses strength HP each time a battle resolves, regardless of which cards were played.
/// </summary>
public class Poisoning : MonoBehaviour
{
    private TurnEnd turnEnd;
    private AbnormalInformation abnormalInformation;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        turnEnd = FindObjectOfType<TurnEnd>();
    }

    void OnEnable()
    {
        // 向TurnEnd的事件订阅方法
        if (turnEnd != null)
        {
            Debug.Log("中毒订阅");
            // Subscribed in OnEnable and removed in OnDisable, so a disabled poison stops dealing
            // damage until it is enabled again.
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
            Debug.Log("中毒取消订阅");
            turnEnd.OnBattleTriggered -= detect;
        }
    }

    public void detect()
    {
        BattleSystem.playerHP = BattleSystem.playerHP - abnormalInformation.strength;
        // Saved HP is overwritten with the battle value after each tick.
        DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
    }
}
