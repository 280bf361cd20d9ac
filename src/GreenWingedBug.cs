/*
 * An enemy card drives a fixed five-step cycle of level 1 skills, writes the current skill's
 * numbers into the shared static BasicAttributes fields, and shows them on its card. Each frame,
 * Update looks up the status containers again, adds the boss AttackUP strength to skills 1 and 2
 * while that buff exists, publishes the values, redraws the text and starts an Action coroutine.
 * Action waits a second, acts once per enemy turn through the static enemyTurnBegin flag, runs the
 * skill chosen by skillManagement and then hands the turn back. Hovering toggles EffectBox while
 * the static EnablePreview is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class GreenWingedBug : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 2;
    public string effectName = "绿翅虫";
    public string description; // 描述属性
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;

    public static int levelId = 2;
    /// <summary>
    /// Static, so this switch covers every GreenWingedBug at once: clearing it stops all of their
    /// hover boxes from opening or closing.
    /// </summary>
    public static bool EnablePreview = true;
    //技能管理
    private int skillManagement = 1;

    //数值
    private int pointPro11 = 12;
    /// <summary>
    /// Each pointProXY/pointXY pair is level X, skill Y. Update copies the level 1 pair that
    /// matches skillManagement into BasicAttributes each frame.
    /// </summary>
    private int point11 = 9;

    //数值
    private int pointPro12 = 8;
    private int point12 = 5;

    //数值
    private int pointPro13 = 10;
    private int point13 = 7;

    //数值
    private int pointPro14 = 12;
    private int point14 = 8;

    //数值
    private int pointPro15 = 10;
    private int point15 = 7;

    //数值
    private int pointPro21 = 16;
    private int point21 = 7;

    //数值
    private int pointPro22;
    private int point22;

    //数值
    private int pointPro23;
    private int point23;

    //获取Boss异常状态容器
    private GameObject PlayerAbnormalStateZone;
    private GameObject Zone2;
    private GameObject Zone3;
    private Transform bossAbnormalState;
    private Transform dodge;
    private Transform poisoning_;

    //获取Boss左侧增益
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// Records whether the AttackUP strength is currently added to skills 1 and 2, so it is added
    /// once when the buff appears and taken off once when it goes.
    /// </summary>
    private bool attackYON = false;

    //悬浮
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText; // 显示效果名称的组件
    public TextMeshProUGUI EffectText; // 显示效果说明的组件

    private void Awake()
    {
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone");
    }
    void Start()
    {
    }

    void Update()
    {
        //获取Boss异常状态容器
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        poisoning_ = PlayerAbnormalStateZone.transform.Find("Poisoning");
        // Dodge is found by global name, and the dodge skills create a new one only while this is
        // null.
        dodge = GameObject.Find("Dodge")?.transform;
        //获取怪物属性加成
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        //获取Boss左侧增益
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)
        {
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // Example: an AttackUP of strength 3 appears, so skill 1 becomes 15/12 and skill 2 becomes
        // 11/8. When the buff is gone, the strength held by the AbnormalInformation cached on an
        // earlier frame is subtracted again.
        if ((bossAttackUP != null)&& (!attackYON))
        {
            pointPro11 += bossAttackUPAbnormalInformation.strength;
            point11 += bossAttackUPAbnormalInformation.strength;

            pointPro12 += bossAttackUPAbnormalInformation.strength;
            point12 += bossAttackUPAbnormalInformation.strength;
            attackYON = true;
        }
        else if ((bossAttackUP == null) && (attackYON))
        {
            pointPro11 -= bossAttackUPAbnormalInformation.strength;
            point11 -= bossAttackUPAbnormalInformation.strength;

            pointPro12 -= bossAttackUPAbnormalInformation.strength;
            point12 -= bossAttackUPAbnormalInformation.strength;
            attackYON = false;
        }
        //根据技能动态获取，显示最终数值
        if (basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro11;
                BasicAttributes.point = point11;
            }
            else if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
            }
            else if (skillManagement == 3)
            {
                BasicAttributes.pointPro = pointPro13;
                BasicAttributes.point = point13;
            }
            else if (skillManagement == 4)
            {
                BasicAttributes.pointPro = pointPro14;
                BasicAttributes.point = point14;
            }
            else if (skillManagement == 5)
            {
                BasicAttributes.pointPro = pointPro15;
                BasicAttributes.point = point15;
            }
            RefreshCardDisplay();
            // A new Action is started every frame. Each one waits a second, and the enemyTurnBegin
            // flag lets only the first that finds EnemyTurn act.
            StartCoroutine(Action());
        }
        if (basicAttributes.Lv == 2)
        {
            RefreshCardDisplay();
            StartCoroutine(Action());
        }
    }
    IEnumerator Action()
    {

        yield return new WaitForSeconds(1f);
        //获取当前游戏状态
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        //如果是npc回合
        if (battleSystem.state == BattleState.EnemyTurn && !BasicAttributes.enemyTurnBegin)
        {
            BasicAttributes.enemyTurnBegin = true;
            Debug.Log("敌方回合开始");
            Debug.Log("敌人攻击");
            // At level 1 each skill moves skillManagement on, giving 1→2→3→4→5→1, so one skill
            // runs per enemy turn.
            if (skillManagement == 1)
            {
                HighSpeedFlappingOfWings1();
            }
            else if (skillManagement == 2)
            {
                Telson();
            }
            else if (skillManagement == 3)
            {
                Spine1();
            }
            else if (skillManagement == 4)
            {
                HighSpeedFlappingOfWings2();
            }
            else if (skillManagement == 5)
            {
                Spine2();
            }

            // The state changes to PlayerTurn only while both the player and the enemy are alive,
            // but the PlayerTurn coroutine is started and _EnemyTurnEnd is cleared in every case.
            if ((DataManager.Instance.gameData.playerHp > 0) && (BasicAttributes.hp > 0))
            {
                FindObjectOfType<BattleSystem>().ChangeState(BattleState.PlayerTurn);
            }
            Debug.Log("敌方回合结束");
            StartCoroutine(battleSystem.PlayerTurn());
            TurnEnd._EnemyTurnEnd = false;
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            BasicAttributes.enemyTurnBegin = false;
        }
    }

    //高速振翅1
    public void HighSpeedFlappingOfWings1()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("获得1层强度1闪避");
            // dodge is the reference found in Update. If a Dodge already exists it is left as it
            // is rather than stacked.
            if (dodge == null)
            {
                GameObject Dodge = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Dodge"), bossAbnormalState);
                Dodge.name = "Dodge";
            }

            // At other levels skillManagement stays the same, so this skill comes up again on the
            // next turn.
            skillManagement = 2;
        }

    }

    //毒刺
    public void Telson()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("毒刺");
            // An existing Poisoning gains 2 layers and strength 2, and 1 more of each when
            // TurnEnd.BossFirstMove is true.
            if (poisoning_ != null)
            {
                AbnormalManager.AddAbnormalNumber(poisoning_.gameObject, 2);
                AbnormalManager.AddAbnormalStrength(poisoning_.gameObject, 2);
                if (TurnEnd.BossFirstMove)
                {
                    AbnormalManager.AddAbnormalNumber(poisoning_.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(poisoning_.gameObject, 1);
                }
            }
            else if (poisoning_ == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Poisoning"), PlayerAbnormalStateZone.transform);
                go.name = "Poisoning";
                AbnormalManager.AddAbnormalNumber(go.gameObject, 1);
                AbnormalManager.AddAbnormalStrength(go.gameObject, 1);
                if (TurnEnd.BossFirstMove)
                {
                    AbnormalManager.AddAbnormalNumber(go.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(go.gameObject, 1);
                }
            }
            // Unlike the dodge skills, the Spine skills below move the cycle on at any level.
            skillManagement = 3;
        }
    }

    //尖刺
    public void Spine1()
    {
        Debug.Log("尖刺");
        // This step only logs and moves the cycle on; it changes no status.
        skillManagement = 4;
    }

    //高速振翅
    public void HighSpeedFlappingOfWings2()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("获得1层强度1闪避");
            if (dodge == null)
            {
                GameObject Dodge = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Dodge"), bossAbnormalState);
                Dodge.name = "Dodge";
            }

            skillManagement = 5;
        }
    }

    //尖刺
    public void Spine2()
    {
        Debug.Log("尖刺");
        // Going back to 1 closes the five-step cycle.
        skillManagement = 1;
    }


    #region 响应悬浮
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            StartPreView();  //当鼠标移入此区域的时候显示效果说明
        }

    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (EnablePreview)   //当鼠标移出此区域的时候关闭效果说明
        {
            EndPreView();
        }
    }
    /// <summary>
    /// EffectBox has no null check, so it must be assigned on every instance that gets pointer
    /// events.
    /// </summary>
    private void StartPreView()
    {
        EffectBox.SetActive(true);
    }
    private void EndPreView()
    {
        EffectBox.SetActive(false);
    }
    #endregion

    //刷新显示
    private void RefreshCardDisplay()
    {
        //获取怪物属性加成
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        //刷新
        pointText.text = BasicAttributes.point.ToString(); // 更新文本内容
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();
        // Only EffectText is checked, so EffectNameText must also be set whenever EffectText is.
        // At level 2 neither text is written, so the last level 1 text stays.
        if (EffectText != null)
        {
            //根据等级加载不同的技能文本
            if (basicAttributes.Lv == 1)
            {
                if (skillManagement == 1)
                {
                    EffectNameText.text = "高速振翅";
                    EffectText.text = "获得1层强度1闪避";

                }
                else if (skillManagement == 2)
                {
                    EffectNameText.text = "毒刺";
                    EffectText.text = "给予2层强度2中毒，若先手则额外给予1层强度1中毒";
                }
                else if (skillManagement == 3)
                {
                    EffectNameText.text = "尖刺";
                    EffectText.text = "";
                }
                else if (skillManagement == 4)
                {
                    EffectNameText.text = "高速振翅";
                    EffectText.text = "获得1层强度1闪避";
                }
                else if (skillManagement == 5)
                {
                    EffectNameText.text = "尖刺";
                    EffectText.text = "";
                }
            }
        }
    }
}
