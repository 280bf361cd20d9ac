/*
 * Runs one enemy's turn logic from the per-frame Update. Each frame it re-finds the attack-down
 * and defense-down status objects in the player zone and the four battle zones, and folds any boss
 * AttackUP strength into skill steps 1 and 2. It then copies the current step's values into the
 * static BasicAttributes.point and pointPro, refreshes the card text and starts the Action
 * coroutine. Action waits one second, then runs the skill chosen by skillManagement at most once
 * per enemy turn; the skill sets the next step and control goes back to the player. Awake must
 * find the player zone and Zone1 to Zone4 first, because Update uses them without null checks.
 */
using System.Collections;
using UnityEngine;
using TMPro; // 导入命名空间
using UnityEngine.EventSystems;

/// <summary>
/// 史莱姆
/// </summary>
public class Slime : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 1;
    public string description;// 从文本文件中加载
    public string effectName = "史莱姆";

    //文本
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;

    /// <summary>
    /// Current step of the skill cycle, read by Update, Action and RefreshCardDisplay. At Lv 1 each
    /// skill method sets the next value, so the order is 1, 2, 3, 4, 5, 6 and back to 1. At Lv 2
    /// only steps 1 and 2 have value fields.
    /// </summary>
    private int skillManagement = 1;//技能管理

    // 定义速度为10的基础属性和增益属性
    private int pointPro11 = 12;  // 速度=10时的实际速度
    /// <summary>
    /// Each pointProNM/pointNM pair holds the values for level N, skill step M. Update copies the
    /// pair for the current step into BasicAttributes every frame. Only the step 1 and 2 pairs get
    /// the boss AttackUP bonus.
    /// </summary>
    private int point11 = 8; // 速度=10时的实际速度

    // 定义速度为10的基础属性和增益属性
    private int pointPro12 = 12;  // 速度=10时的实际速度
    private int point12 = 8; // 速度=10时的实际速度

    //蓄力
    private int pointPro13;
    /// <summary>
    /// Never assigned, so these stay 0 and step 3 shows 0 for both values.
    /// </summary>
    private int point13;

    //蓄力一击
    private int pointPro14 = 20;  // 速度=10时的实际速度
    private int point14 = 16; // 速度=10时的实际速度

    //腐蚀
    private int pointPro15 = 3;  // 速度=10时的基础速度(被打的)
    private int point15 = 3; // 速度=10时的速度

    //撞击
    private int pointPro16 = 12;  // 速度=10时的实际速度
    private int point16 = 8; // 速度=10时的实际速度

    //转性
    // 定义速度为10的基础属性和增益属性
    private int pointPro21 = 10;  // 速度=10时的基础速度
    private int point21 = 8; // 速度=10时的攻击伤害

    /// <summary>
    /// Never assigned, so the Lv 2 step 2 values are 0.
    /// </summary>
    private int pointPro22;
    private int point22;

    /// <summary>
    /// Found once in Awake. Update searches this object's children by name every frame.
    /// </summary>
    private GameObject PlayerAbnormalStateZone;//玩家状态区

    //战斗区
    private GameObject zone1;
    private GameObject zone2;
    private GameObject zone3;
    private GameObject zone4;

    /// <summary>
    /// Null means that status object is absent. The skills then create it from a prefab instead of
    /// adding stacks and strength to it.
    /// </summary>
    private Transform attackdown_;
    private Transform battleAttackdown_1;
    private Transform battleAttackdown_2;
    private Transform battleAttackdown_3;
    private Transform battleAttackdown_4;
    private Transform defenseDown_;

    //BOSS状态区
    private Transform bossAbnormalState;
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// True while the AttackUP strength is added into the step 1 and 2 values, so the bonus is
    /// applied once when the status appears and removed once when it disappears.
    /// </summary>
    private bool attackYON;

    /// <summary>
    /// GameObject.Find only finds active objects, so these must be active in the scene when this
    /// enemy wakes.
    /// </summary>
    private void Awake() 
    {
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone");//玩家状态区



        //战斗区
        zone1 = GameObject.Find("Zone1");
        zone2 = GameObject.Find("Zone2");
        zone3 = GameObject.Find("Zone3");
        zone4 = GameObject.Find("Zone4");
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Re-found every frame, so a status created or removed by any script shows up within one
        // frame.
        attackdown_ = PlayerAbnormalStateZone.transform.Find("AttackDown");//玩家创伤

        //战斗区减速
        battleAttackdown_1 = zone1.transform.Find("AttackDown");//减攻击
        // Each zone is searched separately, and each result decides whether AcidLiquor stacks onto
        // that zone or creates a new status there.
        battleAttackdown_2 = zone2.transform.Find("AttackDown");//减攻击
        battleAttackdown_3 = zone3.transform.Find("AttackDown");//减攻击
        battleAttackdown_4 = zone4.transform.Find("AttackDown");//减攻击

        //玩家流血
        defenseDown_ = PlayerAbnormalStateZone.transform.Find("DefenseDown");//减防御

        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        //BOSS状态区
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");//加攻击
        if (bossAttackUP != null)
        {
            // Kept after AttackUP disappears, so the removal branch can subtract the strength it
            // last read.
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // Example: AttackUP strength 2 appears, pointPro11 goes 12 to 14 and point11 goes 8 to 10.
        // When AttackUP is gone, the same stored strength 2 is subtracted once and attackYON
        // clears. A strength that changes while the status stays is not reapplied.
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


        // Runs every frame, so the card always shows the upcoming skill's values. A new Action
        // coroutine also starts every frame; the enemyTurnBegin flag inside Action lets only one
        // of them act per enemy turn.
        if (basicAttributes.Lv == 1)
        {
            //敌人回合开始执行
            if (skillManagement == 1)
            {
                // These BasicAttributes fields are static, so the values are shared with every
                // script that reads them.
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
            else if (skillManagement == 6)
            {
                BasicAttributes.pointPro = pointPro16;
                BasicAttributes.point = point16;
            }

            RefreshCardDisplay();
            StartCoroutine(Action());
        }
        // At Lv 2, Action still calls the step 1 skill, AcidLiquor, which acts only at Lv 1. So
        // nothing happens and skillManagement stays at 1.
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
    }

    /// <summary>
    /// The one-second wait comes before the state check, so the turn is judged as it is after the
    /// delay. Coroutines started during that second all reach the check, and the first one to find
    /// EnemyTurn with the flag false takes the turn.
    /// </summary>
    IEnumerator Action()
    {
        yield return new WaitForSeconds(1);//停顿 

        BattleSystem battleSystem = FindObjectOfType<BattleSystem>(); // 获取BattleSystem实例

        // Setting enemyTurnBegin right away makes the other pending coroutines skip the skill. The
        // flag only resets once a coroutine runs while the state is not EnemyTurn.
        if (battleSystem.state == BattleState.EnemyTurn && BasicAttributes.enemyTurnBegin == false)
        {
            BasicAttributes.enemyTurnBegin = true;

            Debug.Log("敌方回合开始");

            Debug.Log("敌人攻击");

            //敌方回合态管理
            if (skillManagement == 1)
            {
                AcidLiquor();
            }
            else if (skillManagement == 2)
            {
                Strike1();
            }
            else if (skillManagement == 3)
            {
                SaveStrength();
            }
            else if (skillManagement == 4)
            {
                PowerfulStrike();
            }
            else if (skillManagement == 5)
            {
                Corrosion();
            }
            else if (skillManagement == 6)
            {
                Strike2();
            }

            // The switch to PlayerTurn happens only if both sides are still alive after the skill.
            // PlayerTurn is started either way.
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

    //酸液喷射
    public void AcidLiquor()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        if (basicAttributes.Lv == 1)
        {
            // The int overload of Random.Range excludes its upper bound, so zoneChoice is 1 to 4
            // and picks exactly one battle zone.
            int zoneChoice = UnityEngine.Random.Range(1, 5);
            if (zoneChoice == 1)
            {
                if (battleAttackdown_1 != null)
                {
                    Debug.Log("酸液喷射");
                    // An existing debuff gains 6 stacks and 1 strength, while a new one gains 5
                    // stacks and keeps its starting strength.
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_1.gameObject, 6);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_1.gameObject, 1);
                }
                else if (battleAttackdown_1 == null)
                {
                    Debug.Log("酸液喷射");
                    // 使用Instantiate方法创建一个GameObject的副本  
                    GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone1.transform);
                    // 修改它的名字
                    instance.name = "AttackDown";
                    // Naming the instance "AttackDown" lets Update's Find pick it up next frame,
                    // so the next cast on this zone stacks instead of making a second copy.
                    AbnormalManager.AddAbnormalNumber(instance.gameObject, 5);
                }
            }
            if (zoneChoice == 2)
            {
                if (battleAttackdown_2 != null)
                {
                    Debug.Log("酸液喷射");
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_2.gameObject, 6);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_2.gameObject, 1);
                }
                else if (battleAttackdown_2 == null)
                {
                    Debug.Log("酸液喷射");
                    // 使用Instantiate方法创建一个GameObject的副本  
                    GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone2.transform);
                    // 修改它的名字
                    instance.name = "AttackDown";
                    // Same rule as zone 1: a new status starts with 5 stacks and its prefab
                    // strength.
                    AbnormalManager.AddAbnormalNumber(instance.gameObject, 5);
                }
            }
            if (zoneChoice == 3)
            {
                if (battleAttackdown_3 != null)
                {
                    Debug.Log("酸液喷射");
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_3.gameObject, 6);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_3.gameObject, 1);
                }
                else if (battleAttackdown_3 == null)
                {
                    Debug.Log("酸液喷射");
                    // 使用Instantiate方法创建一个GameObject的副本  
                    GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone3.transform);
                    // 修改它的名字
                    instance.name = "AttackDown";
                    AbnormalManager.AddAbnormalNumber(instance.gameObject, 5);
                }
            }
            if (zoneChoice == 4)
            {
                if (battleAttackdown_4 != null)
                {
                    Debug.Log("酸液喷射");
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_4.gameObject, 6);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_4.gameObject, 1);
                }
                else if (battleAttackdown_4 == null)
                {
                    Debug.Log("酸液喷射");
                    // 使用Instantiate方法创建一个GameObject的副本  
                    GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone4.transform);
                    // 修改它的名字
                    instance.name = "AttackDown";
                    AbnormalManager.AddAbnormalNumber(instance.gameObject, 5);
                }
            }

            // Set only inside the Lv 1 branch, so at other levels the cycle stays on step 1.
            skillManagement = 2;
        }
    }

    //撞击
    public void Strike1()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        if (basicAttributes.Lv == 1)
        {
            Debug.Log("撞击");

            // Logs only; this step moves the cycle to 3 and does nothing else here.
            skillManagement = 3;
        }
    }

    //蓄力
    public void SaveStrength()
    {
        // No level check, so the step advances to 4 at any level.
        skillManagement = 4;
    }

    //蓄力一击
    public void PowerfulStrike()
    {
        // Only advances the step; this method does nothing else.
        skillManagement = 5;
    }

    //腐蚀
    public void Corrosion()
    {
        //施加攻击力下降

        if (attackdown_ != null)
        {
            // An existing player attack-down gains 5 stacks and 1 strength; a new one gets 4
            // stacks. There is no level check.
            Debug.Log("腐蚀");
            AbnormalManager.AddAbnormalNumber(attackdown_.gameObject, 5);
            AbnormalManager.AddAbnormalStrength(attackdown_.gameObject, 1);
        }
        else if (attackdown_ == null)
        {
            Debug.Log("腐蚀");
            // 使用Instantiate方法创建一个GameObject的副本  
            GameObject instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), PlayerAbnormalStateZone.transform);
            // 修改它的名字
            instance.name = "AttackDown";
            AbnormalManager.AddAbnormalNumber(instance.gameObject, 4);
        }
        if (defenseDown_ != null)
        {
            // Defense-down follows the same rule as attack-down, so one cast always touches both
            // player statuses.
            AbnormalManager.AddAbnormalNumber(defenseDown_.gameObject, 5);
            AbnormalManager.AddAbnormalStrength(defenseDown_.gameObject, 1);
        }
        else if (defenseDown_ == null)
        {
            // 使用Instantiate方法创建一个GameObject的副本  
            GameObject _instance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/DefenseDown"), PlayerAbnormalStateZone.transform);
            // 修改它的名字
            _instance.name = "DefenseDown";
            AbnormalManager.AddAbnormalNumber(_instance, 4);
        }

        // Set after both statuses are handled, moving the cycle to the second strike.
        skillManagement = 6;
    }

    //撞击
    public void Strike2()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        if (basicAttributes.Lv == 1)
        {
            Debug.Log("撞击");

            // Closes the Lv 1 loop back to the acid step.
            skillManagement = 1;
        }
    }

    // 鼠标悬浮时开始预览
    public void OnPointerEnter(PointerEventData eventData)
    {
        // EnablePreview is static, so one switch turns hover previews on or off for every Slime.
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
        // EffectBox has no null check, so it must be set in the Inspector while previews are
        // enabled.
        EffectBox.SetActive(true);
    }

    private void EndPreView()
    {
        EffectBox.SetActive(false);
    }

    private void RefreshCardDisplay()
    {
        // Numbers come from the static BasicAttributes values that Update set this frame, not from
        // this script's fields.
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        pointText.text = BasicAttributes.point.ToString();
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();
        // Skill name and text are written only at Lv 1 and only when EffectText is assigned. At
        // other levels the last Lv 1 text stays.
        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                EffectNameText.text = "酸液喷射";
                EffectText.text = "给予一个战斗区6层强度1攻击力下降";
            }
            else if (skillManagement == 2)
            {
                EffectNameText.text = "撞击";
                EffectText.text = "";
            }
            else if (skillManagement == 3)
            {
                EffectNameText.text = "蓄力";
                EffectText.text = "正在蓄力！";
            }
            else if (skillManagement == 4)
            {
                EffectNameText.text = "蓄力一击";
                EffectText.text = "";
            }
            else if (skillManagement == 5)
            {
                EffectNameText.text = "腐蚀";
                EffectText.text = "给予5层数强度1攻击力和防御力下降";
            }
            else if (skillManagement == 6)
            {
                EffectNameText.text = "撞击";
                EffectText.text = "";
            }
        }
    }
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText;
    public TextMeshProUGUI EffectText;
    /// <summary>
    /// Static, so it is shared by every Slime.
    /// </summary>
    public static int levelId = 1;
    public static bool EnablePreview = true;//预览开关
}
