/*
 * Drives the Vampire enemy with the same per-frame pattern as the other enemy scripts. Update
 * re-finds the player's AttackDown and Bleed statuses, applies the boss AttackUP bonus to steps 1
 * and 2, and copies the current step's values and a hit count of 1 into shared static fields. It
 * then refreshes the card, starts the delayed Action coroutine and calls Passivity. At Lv 1 the
 * cycle runs 1 Bloodfang1, 2 BloodClawsTearing, 3 Bloodfang2, 4 MidnightCeremony, then back to 1.
 * Passivity heals the Vampire by the bleed strength at most once per enemy turn, and passivityYON
 * carries that limit between frames.
 */
using System.Collections;
using UnityEngine;
using TMPro; // 导入命名空间
using UnityEngine.EventSystems;

/// <summary>
/// 吸血鬼
/// </summary>
public class Vampire : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 8;
    public string description;// 从文本文件中加载
    public string effectName = "吸血鬼";

    //文本
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;

    /// <summary>
    /// Cycle step 1 to 4. Each skill method sets the next step, and at Lv 2 only steps 1 and 2 have
    /// value fields.
    /// </summary>
    private int skillManagement = 1;//技能管理

    // 定义速度为10的基础属性和增益属性
    private int pointPro11 = 3;  // 速度=10时的实际速度
    private int point11 = 3; // 速度=10时的实际速度
    
    private int pointPro12 = 10;  // 速度=10时的实际速度
    private int point12 = 5; // 速度=10时的实际速度
    
    private int pointPro13 = 3;  // 速度=10时的实际速度
    private int point13 = 3; // 速度=10时的实际速度
    
    /// <summary>
    /// Never assigned, so step 4 shows 0 for both values.
    /// </summary>
    private int pointPro14;
    private int point14;

    //转性
    // 定义速度为10的基础属性和增益属性
    private int pointPro21 = 10;  // 速度=10时的基础速度
    private int point21 = 8; // 速度=10时的攻击伤害

    private int pointPro22;
    private int point22;

    private GameObject PlayerAbnormalStateZone;//玩家状态区

    private Transform attackdown_;
    private Transform bleed_;
    /// <summary>
    /// Cached by Passivity from bleed_ and read for the heal amount.
    /// </summary>
    private AbnormalInformation bleedAbnormalInformation;

    //BOSS状态区
    private Transform bossAbnormalState;
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// Marks the AttackUP bonus as applied, so it is added once when the status appears and
    /// subtracted once when it vanishes.
    /// </summary>
    private bool attackYON;
    /// <summary>
    /// Cleared when the battle state leaves EnemyTurn, so the heal can fire again next enemy turn.
    /// </summary>
    private bool passivityYON;//本回合被动已触发

    private void Awake() 
    {
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone");//玩家状态区
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Re-found every frame. A status created by a skill, or removed elsewhere, is seen within
        // one frame.
        attackdown_ = PlayerAbnormalStateZone.transform.Find("AttackDown");//玩家创伤
        bleed_ = PlayerAbnormalStateZone.transform.Find("Bleed");//玩家创伤

        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        //BOSS状态区
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");//加攻击
        if (bossAttackUP != null)
        {
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // Example: AttackUP strength 1 makes pointPro11 3 to 4 and point12 5 to 6. When the status
        // is gone, the stored strength 1 comes back off.
        if (bossAttackUP != null && attackYON == false)
        {
            //基础伤害随异常增幅增加
            pointPro11 = pointPro11 + bossAttackUPAbnormalInformation.strength;
            point11 = point11 + bossAttackUPAbnormalInformation.strength;

            pointPro12 = pointPro12 + bossAttackUPAbnormalInformation.strength;
            point12 = point12 + bossAttackUPAbnormalInformation.strength;

            attackYON = true;
        }
        else if ((bossAttackUP == null) && (attackYON == true))
        {
            //当状态被清零时恢复
            pointPro11 = pointPro11 - bossAttackUPAbnormalInformation.strength;
            point11 = point11 - bossAttackUPAbnormalInformation.strength;

            pointPro12 = pointPro12 - bossAttackUPAbnormalInformation.strength;
            point12 = point12 - bossAttackUPAbnormalInformation.strength;

            attackYON = false;
        }


        if (basicAttributes.Lv == 1)
        {
            //敌人回合开始执行
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro11;
                BasicAttributes.point = point11;
                // Every Lv 1 step sets a single hit, so no step here asks TurnEnd for extra hits.
                TurnEnd.NumberOfConsecutiveHits = 1; // 连击次数
            }
            else if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
                TurnEnd.NumberOfConsecutiveHits = 1; // 连击次数
            }
            else if (skillManagement == 3)
            {
                BasicAttributes.pointPro = pointPro13;
                BasicAttributes.point = point13;
                TurnEnd.NumberOfConsecutiveHits = 1; // 连击次数
            }
            else if (skillManagement == 4)
            {
                BasicAttributes.pointPro = pointPro14;
                BasicAttributes.point = point14;
                TurnEnd.NumberOfConsecutiveHits = 1; // 连击次数
            }

            RefreshCardDisplay();
            StartCoroutine(Action());
        }
        // At Lv 2, step 1 runs Bloodfang1, which acts only at Lv 1, so skillManagement stays 1.
        if (basicAttributes.Lv == 2)
        {
            //敌人回合开始执行
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro21;
                BasicAttributes.point = point21;
            }
            else if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro22;
                BasicAttributes.point = point22;
            }

            RefreshCardDisplay();
            StartCoroutine(Action());
        }

        // Called every frame after the coroutine starts, while Action is still waiting its one
        // second.
        Passivity();
    }

    IEnumerator Action()
    {
        yield return new WaitForSeconds(1);//停顿 

        BattleSystem battleSystem = FindObjectOfType<BattleSystem>(); // 获取BattleSystem实例

        // Only the first coroutine to find EnemyTurn with the flag false runs a skill. The rest
        // skip until the state changes and the flag resets.
        if (battleSystem.state == BattleState.EnemyTurn && BasicAttributes.enemyTurnBegin == false)
        {
            BasicAttributes.enemyTurnBegin = true;

            Debug.Log("敌方回合开始");

            Debug.Log("敌人攻击");

            //敌方回合态管理
            if (skillManagement == 1)
            {
                Bloodfang1();
            }
            else if (skillManagement == 2)
            {
                BloodClawsTearing();

                
            }
            else if (skillManagement == 3)
            {
                Bloodfang2();
            }
            else if (skillManagement == 4)
            {
                MidnightCeremony();
            }

            if (DataManager.Instance.gameData.playerHp > 0 && BasicAttributes.hp > 0)
            {
                // 普通攻击执行后实施状态切换到玩家回合
                FindObjectOfType<BattleSystem>().ChangeState(BattleState.PlayerTurn);
            }

            Debug.Log("敌方回合结束");

            // 执行TurnChange逻辑
            StartCoroutine(battleSystem.PlayerTurn());

            // 回合切换之前，要确保设置为false否则在回合开始后马上终结回合
            TurnEnd._EnemyTurnEnd = false;
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // 回合结束时复位
            BasicAttributes.enemyTurnBegin = false;
        }
    }

    //血牙
    public void Bloodfang1()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        if (basicAttributes.Lv == 1)
        {
            if (bleed_ != null)
            {
                // An existing bleed gains 1 stack and 1 strength; a new one gets 1 stack and its
                // prefab strength.
                AbnormalManager.AddAbnormalNumber(bleed_.gameObject, 1);
                AbnormalManager.AddAbnormalStrength(bleed_.gameObject, 1);
            }
            else if (bleed_ == null)
            {
                // 使用Instantiate方法创建一个GameObject的副本  
                GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Bleed"), PlayerAbnormalStateZone.transform);
                // 修改它的名字
                instance.name = "Bleed";
                AbnormalManager.AddAbnormalNumber(instance.gameObject, 1);
            }
            skillManagement = 2;
        }
    }

    //血爪撕扯
    public void BloodClawsTearing()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        if (basicAttributes.Lv == 1)
        {
            // Heals by writing 5 straight into the shared static hp.
            BasicAttributes.hp = BasicAttributes.hp + 5;

            Debug.Log("血爪撕扯");

            // Set before the first-move check, so the cycle advances whether or not attack-down is
            // given.
            skillManagement = 3;

            //先手时
            if(TurnEnd.BossFirstMove == true)
            {
                if (attackdown_ != null)
                {
                    // An existing debuff gains 2 stacks and 2 strength; a new one gains 1 of
                    // each.
                    AbnormalManager.AddAbnormalNumber(attackdown_.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(attackdown_.gameObject, 2);
                }
                else if (attackdown_ == null)
                {
                    // 使用Instantiate方法创建一个GameObject的副本  
                    GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), PlayerAbnormalStateZone.transform);
                    // 修改它的名字
                    instance.name = "AttackDown";
                    AbnormalManager.AddAbnormalNumber(instance.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(instance.gameObject, 1);
                }
            }
        }

    }

    //血牙1(2)
    public void Bloodfang2()
    {
        // Bleed is applied only when the boss moved first. The step still advances to 4 either
        // way.
        if(TurnEnd.BossFirstMove == true)
        {
            if (bleed_ != null)
            {
                AbnormalManager.AddAbnormalNumber(bleed_.gameObject, 1);
                AbnormalManager.AddAbnormalStrength(bleed_.gameObject, 1);
            }
            else if (bleed_ == null)
            {
                // 使用Instantiate方法创建一个GameObject的副本  
                GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Bleed"), PlayerAbnormalStateZone.transform);
                // 修改它的名字
                instance.name = "Bleed";
                AbnormalManager.AddAbnormalNumber(instance.gameObject, 1);
            }
        }
        
        skillManagement = 4;
    }

    //午夜仪式
    public void MidnightCeremony()
    {
        //真实伤害
        double twentyPercent = BasicAttributes.hp * 0.2; // 扣除自身剩余血量的20%

        Debug.Log("twentyPercent:" + twentyPercent.ToString());

        // Example: hp 37 gives 7.4, and the int cast truncates it to 7. The Vampire drops to 30
        // and the player loses the same 7.
        BasicAttributes.hp -= (int)twentyPercent;

        // Writing the new value into gameData lets Action's alive check after this skill see the
        // lowered player HP.
        BattleSystem.playerHP -= (int)twentyPercent;
        DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;

        // No level check here, so whenever step 4 is reached the cycle returns to 1.
        skillManagement = 1;
    }

    //被动
    private void Passivity()
    {
        // 获取BattleSystem实例
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();

        // bleed_ is refreshed by Update just before this call in the same frame.
        if (bleed_ != null)
        {
            // The last bleed info found is kept when the bleed object is gone, so the heal can use
            // a stale strength. Before the first bleed it is null and there is no heal.
            bleedAbnormalInformation = bleed_.GetComponent<AbnormalInformation>();
        }

        //当攻击消失
        if (TurnEnd.TotalPoint < BasicAttributes.point && battleSystem.state == BattleState.EnemyTurn && BasicAttributes.enemyTurnBegin == false && !passivityYON && bleedAbnormalInformation is not null)
        {
            // Can fire only before Action sets enemyTurnBegin, inside that one-second wait.
            // Example: bleed strength 3 and TurnEnd.TotalPoint below point gives hp +3, and
            // passivityYON blocks repeats until the turn ends.
            BasicAttributes.hp = BasicAttributes.hp + bleedAbnormalInformation.strength;
            passivityYON = true;
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // Resetting on any non-enemy state re-arms the heal for the next enemy turn.
            passivityYON = false;
        }
    }

    // 鼠标悬浮时开始预览
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            StartPreView();
        }
    }

    //鼠标离开时结束预览
    public void OnPointerExit(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            EndPreView();
        }
    }

    private void StartPreView()
    {
        EffectBox.SetActive(true);
    }

    private void EndPreView()
    {
        EffectBox.SetActive(false);
    }

    private void RefreshCardDisplay()
    {
        // Values shown are the static BasicAttributes ones, so they show whatever Update copied
        // this frame.
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        pointText.text = BasicAttributes.point.ToString();
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();

        // The step text describes the skill that will run next, since skillManagement already
        // holds the upcoming step.
        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                EffectNameText.text = "血牙1";
                EffectText.text = "给予2层强度1流血";
            }
            else if (skillManagement == 2)
            {
                EffectNameText.text = "血爪撕扯";
                EffectText.text = "恢复自身5点HP，若先手则给予2层强度2攻击下降";
            }
            else if (skillManagement == 3)
            {
                EffectNameText.text = "血牙1";
                EffectText.text = "给予2层强度1流血";
            }
            else if (skillManagement == 4)
            {
                EffectNameText.text = "午夜仪式";
                EffectText.text = "扣除自身剩余血量的20%，给予相应真实伤害（无视护甲）";
            }
        }
    }
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText;
    public TextMeshProUGUI EffectText;
    public static int levelId = 8;
    /// <summary>
    /// Static, so one switch controls hover previews for every Vampire.
    /// </summary>
    public static bool EnablePreview = true;//预览开关

}
