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

    void Start()
    {
        // 降低敌方防御力
        BasicAttributes.defense = BasicAttributes.defense - abnormalInformation.strength;
    }

    void Update()
    {
    }

    void OnDisable()
    {
        // 恢复敌方防御力
        BasicAttributes.defense = BasicAttributes.defense + abnormalInformation.strength;
    }
}
