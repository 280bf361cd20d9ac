using UnityEngine;

/// <summary>
/// Lowers player defense while the icon is enabled.
/// </summary>
public class DefenseDown : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
    }

    void OnEnable()
    {
        // Lowers defense by strength1, which Update keeps equal to strength, so OnDisable adds
        // back exactly what was taken.
        TurnEnd.playerDefense = TurnEnd.playerDefense - abnormalInformation.strength1;
        Debug.Log("当前防御力1:" + TurnEnd.playerDefense.ToString());
    }

    void Update()
    {
        TurnEnd.playerDefense = TurnEnd.playerDefense - abnormalInformation.strength + abnormalInformation.strength1;
        abnormalInformation.strength1 = abnormalInformation.strength;
    }

    void OnDisable()
    {
        TurnEnd.playerDefense = TurnEnd.playerDefense + abnormalInformation.strength1;
        Debug.Log("当前防御力2:" + TurnEnd.playerDefense.ToString());
    }
}
