using UnityEngine;

/// <summary>
/// Adds strength extra shield every time the player's shield value rises to a positive amount.
/// </summary>
public class GainArmorUP : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;
    private int OriginalArmor;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
        OriginalArmor = BattleSystem.playerShields;
    }

    void Start()
    {
    }

    void Update()
    {
        // 获得护盾时额外增加护盾
        if (BattleSystem.playerShields > OriginalArmor && BattleSystem.playerShields > 0)
        {
            BattleSystem.playerShields = BattleSystem.playerShields + abnormalInformation.strength;
        }
        // The value after the bonus, or after a loss, is the new baseline, so the bonus does not
        // trigger itself again next frame.
        OriginalArmor = BattleSystem.playerShields;
    }
}
