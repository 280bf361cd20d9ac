using UnityEngine;

/// <summary>
/// Lowers the enemy's defense for as long as the icon is enabled.
/// </summary>
public class BossDefenseDown : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
    }

    void OnEnable()
    {
        // 降低敌方防御力
        BasicAttributes.defense = BasicAttributes.defense - abnormalInformation.strength1;
    }

    void Update()
    {
        // Keeps strength1, the amount defense holds, equal to strength, so OnDisable undoes just that.
        BasicAttributes.defense = BasicAttributes.defense - abnormalInformation.strength + abnormalInformation.strength1;
        abnormalInformation.strength1 = abnormalInformation.strength;
    }

    void OnDisable()
    {
        // 恢复敌方防御力
        BasicAttributes.defense = BasicAttributes.defense + abnormalInformation.strength1;
    }
}
