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

    void Start()
    {
        // OnDisable adds back the strength at that moment; if strength changes meanwhile, defense
        // will not return to its old value.
        TurnEnd.playerDefense = TurnEnd.playerDefense - abnormalInformation.strength;
        Debug.Log("当前防御力1:" + TurnEnd.playerDefense.ToString());
    }

    void Update()
    {
    }

    void OnDisable()
    {
        TurnEnd.playerDefense = TurnEnd.playerDefense + abnormalInformation.strength;
        Debug.Log("当前防御力2:" + TurnEnd.playerDefense.ToString());
    }
}
