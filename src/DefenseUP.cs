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

    void OnEnable()
    {
        // Adds strength1, the strength recorded last; Update moves defense with later changes.
        TurnEnd.playerDefense = TurnEnd.playerDefense + abnormalInformation.strength1;
        Debug.Log("当前防御力1:" + TurnEnd.playerDefense.ToString());
    }

    void Update()
    {
        // 同步记录的强度
        if (abnormalInformation.strength != abnormalInformation.strength1)
        {
            // Defense moves by the change too, so OnDisable removes what was added.
            TurnEnd.playerDefense = TurnEnd.playerDefense + abnormalInformation.strength - abnormalInformation.strength1;
            abnormalInformation.strength1 = abnormalInformation.strength;
        }
    }

    void OnDisable()
    {
        TurnEnd.playerDefense = TurnEnd.playerDefense - abnormalInformation.strength1;
        Debug.Log("当前防御力2:" + TurnEnd.playerDefense.ToString());
    }
}
