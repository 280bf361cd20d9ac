/*
 * Keeps the boss's health, defense and point values in static fields that TurnEnd reads and
 * changes, and each frame redraws two health bars from them: HP2 shows the exact share of the
 * maximum for the stage picked by Lv, and HP3 trails behind it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicAttributes : MonoBehaviour
{
    public static int defense = 0;//Boss防御力
    public int lv1Hp;//第一幕BossHp
    public int lv2Hp;//第二幕BossHp
    public int Lv;//幕数判定
    public static int hp;//BossHp
    public static bool enemyTurnBegin = true;

    public Image HP1;
    public Image HP2;
    public Image HP3;

    /// <summary>
    /// 顺风耳点数
    /// </summary>
    public static int point;
    public static int pointPro;
    private void Awake()
    {
        hp = lv1Hp;
        Lv = 1;
    }
    void Start()
    {
    }
    void Update()
    {
        if (Lv == 1)
        {
            HP2.fillAmount = (float)hp / lv1Hp;
            if (HP3.fillAmount > HP2.fillAmount)
            {
                // HP3 drops 0.003 per frame, so a full drain takes about 334 frames; when HP2 is
                // higher, the else branch snaps HP3 up at once.
                HP3.fillAmount -= 0.003f;
            }
            else
            {
                HP3.fillAmount = HP2.fillAmount;
            }
        }
        else if(Lv == 2)
        {
            HP2.fillAmount = (float)hp / lv2Hp;

            if (HP3.fillAmount > HP2.fillAmount)
            {
                HP3.fillAmount -= 0.003f;
            }
            else
            {
                HP3.fillAmount = HP2.fillAmount;
            }
        }          
    }
}
