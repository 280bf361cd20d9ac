using UnityEngine;

/// <summary>
/// Raises player defense while enabled, using strength1 as the amount to undo.
/// </summary>
public class DefenseUP : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
    }

    void Start()
    {
        // Adds only the strength that was current at Start.
        TurnEnd.playerDefense = TurnEnd.playerDefense + abnormalInformation.strength1;
        Debug.Log("当前防御力1:" + TurnEnd.playerDefense.ToString());
    }

    void Update()
    {
        // 同步记录的强度
        if (abnormalInformation.strength != abnormalInformation.strength1)
        {
            // Later strength changes are copied into strength1 here without changing defense, so
            // OnDisable removes more or less than Start added.
            abnormalInformation.strength1 = abnormalInformation.strength;
        }
    }

    void OnDisable()
    {
        TurnEnd.playerDefense = TurnEnd.playerDefense - abnormalInformation.strength1;
        Debug.Log("当前防御力2:" + TurnEnd.playerDefense.ToString());
    }
}
