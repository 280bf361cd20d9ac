/*
 * Drives the goblin engineer boss card in battle. Each frame it looks up status objects by name,
 * folds a boss AttackUP bonus into its skill values, and copies the current skill's intensity and
 * attack into the static BasicAttributes fields. It then refreshes its texts and starts an Action
 * coroutine. Action runs the enemy turn at most once per EnemyTurn, guarded by the static
 * enemyTurnBegin flag, and then hands control back to BattleSystem. At level 1 the skills rotate
 * in a fixed cycle of bomb, wrench strike, maintain, wrench strike, and each skill moves
 * skillManagement on to the next.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class GoblinEngineer : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    public int id = 3; //用于绑定生成事件卡片的生成点ID
    public string effectName = "哥布林工程师"; //卡片名字
    public string description; 
    public TextMeshProUGUI hpText; //敌人血量
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;
    
    public static int levelId = 3; //1为第一层，2为第二层，3为第三层，用于判定生成层数
    /// <summary>
    /// Which of the four skills acts next, 1 to 4. Only the level 1 skill methods advance it, so at
    /// any other level it stays where it is.
    /// </summary>
    private int skillManagement = 1;
    private int pointPro11 = 2; //强度
    private int pointPro12 = 15; //强度
    private int point12 = 8; //攻击力
    private int pointPro13 = 2; //强度
    private int pointPro14 = 15; //强度
    private int point14 = 8; //攻击力
    
    private int pointPro21 = 10; //强度
    private int point21 = 8; //攻击力
    
    
    /// <summary>
    /// point11 and point13 start at 0, so skills 1 and 3 publish 0 attack unless AttackUP raises
    /// point11.
    /// </summary>
    private int point11;
    private int point13;
    private int pointPro22;
    private int point22;
    private GameObject PlayerAbnormalStateZone; // 玩家异常状态区 
    private Transform goblinbomb_; 
    private GameObject zone1;
    private GameObject zone2;
    private GameObject zone3;
    private GameObject zone4;
    private Transform battleTakeOutStitches_1;
    private Transform battleTakeOutStitches_2;
    private Transform battleTakeOutStitches_3;
    private Transform battleTakeOutStitches_4;
    private Transform bossAbnormalState;
    private Transform bossDefenseUP;
    
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// True while the AttackUP strength is added to the skill 1 and 2 values. It makes the bonus
    /// apply once when the status appears and come off once when it goes.
    /// </summary>
    private bool attackYON = false;
    
    
    private void Awake()
    {
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone"); // 找到玩家异常状态区
        zone1 = GameObject.Find("Zone1");
        zone2 = GameObject.Find("Zone2");
        zone3 = GameObject.Find("Zone3");
        zone4 = GameObject.Find("Zone4");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Lookups are redone every frame because the bomb, stitches and AttackUP objects are
        // created and destroyed during battle; a null result means the status is absent.
        goblinbomb_ = PlayerAbnormalStateZone.transform.Find("Goblinbomb"); // 找到玩家异常状态区内的哥布林炸弹
        battleTakeOutStitches_1 = zone1.transform.Find("TakeOutStitches");
        battleTakeOutStitches_2 = zone2.transform.Find("TakeOutStitches");
        battleTakeOutStitches_3 = zone3.transform.Find("TakeOutStitches");
        battleTakeOutStitches_4 = zone4.transform.Find("TakeOutStitches");
        
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)
        {
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // Example: AttackUP with strength 3 turns pointPro11 from 2 into 5 and point12 from 8 into
        // 11. When AttackUP later disappears, the same 3 is subtracted, read from the component
        // cached while it existed, which restores 2 and 8. Skills 3 and 4 are not affected.
        if (bossAttackUP != null && attackYON == false)
        {
            pointPro11 += bossAttackUPAbnormalInformation.strength;
            point11 += bossAttackUPAbnormalInformation.strength;
            pointPro12 += bossAttackUPAbnormalInformation.strength;
            point12 += bossAttackUPAbnormalInformation.strength;
            attackYON = true;
        }
        else if (bossAttackUP == null && attackYON == true)
        {
            pointPro11 -= bossAttackUPAbnormalInformation.strength;
            point11 -= bossAttackUPAbnormalInformation.strength;
            pointPro12 -= bossAttackUPAbnormalInformation.strength;
            point12 -= bossAttackUPAbnormalInformation.strength;
            attackYON = false;
        }
        
        // At level 1 the pair for the coming skill is copied into the static fields that serve as
        // the enemy's intensity and attack. At level 2 those fields keep whatever they already
        // held.
        if (basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro11;
                BasicAttributes.point = point11;
            }
            else if(skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
            }
            else if(skillManagement == 3)
            {
                BasicAttributes.pointPro = pointPro13;
                BasicAttributes.point = point13;
            }
            else if(skillManagement == 4)
            {
                BasicAttributes.pointPro = pointPro14;
                BasicAttributes.point = point14;
            }
            RefreshCardDisplay(); //刷新卡牌面板
            // A new coroutine starts every frame. Only the one that finds EnemyTurn with
            // enemyTurnBegin false acts; the others end without effect.
            StartCoroutine(Action());
        }
        else if (basicAttributes.Lv == 2)
        {
            RefreshCardDisplay(); //刷新卡牌面板
            StartCoroutine(Action());
            
        }
        
        
        
    }
    
    IEnumerator Action() //敌方攻击逻辑
    {
        // The battle state check runs at the end of the frame, after this frame's Update calls
        // have finished.
        yield return new WaitForEndOfFrame();
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        // Setting enemyTurnBegin before the skill runs stops the coroutines of later frames from
        // taking the same turn. The flag is cleared only once the state has left EnemyTurn.
        if (battleSystem.state == BattleState.EnemyTurn&&!BasicAttributes.enemyTurnBegin) {
            
            BasicAttributes.enemyTurnBegin = true;
            Debug.Log("敌方回合开始");  
            Debug.Log("敌人攻击");
            if (skillManagement == 1)
            {
                Goblinbomb();
            }
            else if (skillManagement == 2)
            {
                WrenchStruck1();
            }
            else if (skillManagement == 3)
            {
                Maintain();
            }
            else if (skillManagement == 4)
            {
                WrenchStruck2();
            }
            
            // The state moves to PlayerTurn only while both sides are alive, but the PlayerTurn
            // coroutine starts either way.
            if (DataManager.Instance.gameData.playerHp > 0 && BasicAttributes.hp > 0)
            {
                FindObjectOfType<BattleSystem>().ChangeState(BattleState.PlayerTurn);
            }
            Debug.Log("敌方回合结束");
            StartCoroutine(battleSystem.PlayerTurn());
            TurnEnd._EnemyTurnEnd = false;
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // Re-arms the guard so the next EnemyTurn can be taken.
            BasicAttributes.enemyTurnBegin = false;
        }
    }
    
    /// <summary>
    /// If the player already carries a bomb, it gains 2 stacks and 25 strength. The first
    /// TakeOutStitches found, searching zones 1 to 4 in order, also gains 2 stacks. If there is no
    /// bomb yet, stitches are placed and a new bomb gains 1 stack and 24 strength.
    /// </summary>
    public void Goblinbomb()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            if (goblinbomb_ != null)
            {
                Debug.Log("哥布林炸弹");
                if (battleTakeOutStitches_1 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleTakeOutStitches_1.gameObject, 2);
                }
                else if (battleTakeOutStitches_2 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleTakeOutStitches_2.gameObject, 2);
                }
                else if (battleTakeOutStitches_3 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleTakeOutStitches_3.gameObject, 2);
                }
                else if (battleTakeOutStitches_4 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleTakeOutStitches_4.gameObject, 2);
                }
                AbnormalManager.AddAbnormalNumber(goblinbomb_.gameObject, 2);
                AbnormalManager.AddAbnormalStrength(goblinbomb_.gameObject, 25);
            }
            else if (goblinbomb_ == null)
            {
                Debug.Log("哥布林炸弹");
                TakeOutStitchesGenerate(); //生成缝合
                GameObject goblinbomb = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Goblinbomb"), PlayerAbnormalStateZone.transform);
                // Instantiate gives the copy a (Clone) suffix. Renaming it to Goblinbomb lets the
                // Update lookup find it next frame, so later casts go into the stacking branch.
                goblinbomb.name = "Goblinbomb";
                AbnormalManager.AddAbnormalNumber(goblinbomb.gameObject, 1);
                AbnormalManager.AddAbnormalStrength(goblinbomb.gameObject, 24);
            }
            
            // Advanced only inside the level check, so at other levels the bomb stays the next
            // skill.
            skillManagement = 2;
        }
    }
    
    /// <summary>
    /// Second skill in the cycle. At level 1 it only logs and moves the rotation on to Maintain;
    /// its values come from pointPro12 and point12, published in Update.
    /// </summary>
    public void WrenchStruck1()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("扳手猛击");
            skillManagement = 3;
        }
    }
    
    /// <summary>
    /// Adds 12 to the static BattleSystem.Shields and places a BossDefenseUP status with 1 stack
    /// under the boss status area found in Update, then moves on to skill 4.
    /// </summary>
    public void Maintain()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("维护");
            BattleSystem.Shields += 12;
            GameObject bossDefenseUP = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/BossDefenseUP"), bossAbnormalState);
            bossDefenseUP.name = "BossDefenseUP";
            AbnormalManager.AddAbnormalNumber(bossDefenseUP.gameObject, 1);
            
            skillManagement = 4;
        }
    }
    
    /// <summary>
    /// Fourth skill. At level 1 it logs and wraps the rotation back to the bomb.
    /// </summary>
    public void WrenchStruck2()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("扳手猛击");
            skillManagement = 1;
        }
    }
    
    /// <summary>
    /// Random.Range with int bounds excludes 5, so zoneChoice runs from 1 to 4 and names the one
    /// zone left without stitches. Each of the other three zones gets a TakeOutStitches with 1
    /// stack. Example: zoneChoice 3 places stitches in zones 1, 2 and 4.
    /// </summary>
    public void TakeOutStitchesGenerate()
    {
        int zoneChoice = Random.Range(1, 5);
        if (zoneChoice == 1)
        {
            GameObject battleTakeOutStitches = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone2.transform);
            // Renamed so the per-zone Find("TakeOutStitches") in Update picks it up.
            battleTakeOutStitches.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches.gameObject, 1);
            GameObject battleTakeOutStitches1 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone3.transform);
            battleTakeOutStitches1.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches1.gameObject, 1);
            GameObject battleTakeOutStitches2 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone4.transform);
            battleTakeOutStitches2.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches2.gameObject, 1);
        }
        else if (zoneChoice == 2)
        {
            GameObject battleTakeOutStitches = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone1.transform);
            battleTakeOutStitches.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches.gameObject, 1);
            GameObject battleTakeOutStitches1 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone3.transform);
            battleTakeOutStitches1.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches1.gameObject, 1);
            GameObject battleTakeOutStitches2 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone4.transform);
            battleTakeOutStitches2.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches2.gameObject, 1);
        }
        else if (zoneChoice == 3)
        {
            GameObject battleTakeOutStitches = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone1.transform);
            battleTakeOutStitches.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches.gameObject, 1);
            GameObject battleTakeOutStitches1 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone2.transform);
            battleTakeOutStitches1.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches1.gameObject, 1);
            GameObject battleTakeOutStitches2 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone4.transform);
            battleTakeOutStitches2.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches2.gameObject, 1);
        }
        else if (zoneChoice == 4)
        {
            GameObject battleTakeOutStitches = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone1.transform);
            battleTakeOutStitches.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches.gameObject, 1);
            GameObject battleTakeOutStitches1 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone2.transform);
            battleTakeOutStitches1.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches1.gameObject, 1);
            GameObject battleTakeOutStitches2 = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/TakeOutStitches"), zone3.transform);
            battleTakeOutStitches2.name = "TakeOutStitches";
            AbnormalManager.AddAbnormalNumber(battleTakeOutStitches2.gameObject, 1);
        }
    }
    
    public GameObject EffectBox;  // 用于绑定生成详情框的父物体
    public TextMeshProUGUI EffectNameText; // 用于绑定详情框内的名字信息
    public TextMeshProUGUI EffectText; // 用于绑定详情框内的介绍信息
    
    /// <summary>
    /// Static, so turning it off disables hover previews on every instance of this card at once.
    /// </summary>
    public static bool EnablePreview = true; // 用于判定是否启用预览功能


    /// <summary>
    /// Hovering shows EffectBox and leaving hides it; both are skipped while EnablePreview is
    /// false, and RefreshCardDisplay keeps the texts inside up to date.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            StartPreView();
        }
    }
    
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
    
    
    /// <summary>
    /// Copies the static point, pointPro and hp values into the card texts. Then, at level 1 and
    /// when EffectText is bound, it shows the skill that skillManagement says acts next. Update
    /// calls this after the level 1 values are published, so the numbers shown match the coming
    /// skill.
    /// </summary>
    private void RefreshCardDisplay()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        pointText.text = BasicAttributes.point.ToString(); //刷新点数显示
        pointProText.text = BasicAttributes.pointPro.ToString(); //刷新概率显示
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();
        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                EffectNameText.text = "哥布林炸弹";
                EffectText.text = "给予2层强度25哥布林炸弹";
            }
            else if (skillManagement == 2)
            {
                EffectNameText.text = "扳手猛击";
                EffectText.text = "";
            }
            else if (skillManagement == 3)
            {
                EffectNameText.text = "维护";
                EffectText.text = "获得12点护甲并获得2层强度1防御力上升";
            }
            else if (skillManagement == 4)
            {
                EffectNameText.text = "扳手猛击";
                EffectText.text = "";
            }
        }
    }
}
