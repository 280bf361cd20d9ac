/*
 * Every frame, overwrites TurnEnd's point totals so that the first strength cards no longer count.
 * TotalPoint sums the remaining slots up to 4, and TotalPoint3 sums the remaining slots up to 3.
 */
using UnityEngine;

public class Dodge : MonoBehaviour
{
    private AbnormalInformation abnormalInformation;

    void Awake()
    {
        abnormalInformation = GetComponent<AbnormalInformation>();
    }

    void Start()
    {
    }

    // 根据强度闪避前几张牌的点数
    void Update()
    {
        // Example: points 4, 5, 6, 7 with strength 2 give TotalPoint 13 and TotalPoint3 6. A
        // strength of 0 or below leaves both totals alone.
        if (abnormalInformation.strength == 1)
        {
            TurnEnd.TotalPoint = TurnEnd.CardPoint_2 + TurnEnd.CardPoint_3 + TurnEnd.CardPoint_4;
            TurnEnd.TotalPoint3 = TurnEnd.CardPoint_2 + TurnEnd.CardPoint_3;
            return;
        }

        if (abnormalInformation.strength == 2)
        {
            TurnEnd.TotalPoint = TurnEnd.CardPoint_3 + TurnEnd.CardPoint_4;
            TurnEnd.TotalPoint3 = TurnEnd.CardPoint_3;
            return;
        }

        if (abnormalInformation.strength == 3)
        {
            TurnEnd.TotalPoint = TurnEnd.CardPoint_4;
            TurnEnd.TotalPoint3 = 0;
            return;
        }

        if (abnormalInformation.strength > 3)
        {
            TurnEnd.TotalPoint = 0;
            TurnEnd.TotalPoint3 = 0;
        }
    }
}
