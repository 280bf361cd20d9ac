/*
 * Drives the White Wolf boss every frame. It looks up status objects by name, adjusts its attack
 * values while the boss carries an "AttackUP" status, copies the values for the current level and
 * skill into the shared BasicAttributes statics, refreshes the card text and starts the Action
 * coroutine. Action runs the boss turn once per enemy turn, applying the current skill and, at
 * level 1, moving skillManagement through the cycle 1, 2, 3. Passivity applies bleed once per
 * enemy turn when the player's total point is below the boss's point. Hovering shows the effect
 * box.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ArchiveRelated;

/// <summary>
/// 白狼
/// </summary>
public class WhiteWolf : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    //预览开关，调试用
    public static bool EnablePreview = true;
    /// <summary>
    /// Static, so it is shared by every instance, while id below belongs to each object.
    /// </summary>
    public static int levelId = 5;//谁的id
    public int id = 5;//自己的id
    public string effectName = "白狼";//卡牌名称
    public string description;
    /// <summary>
    /// At level 1 each skill method moves to the next: 1 to 2, 2 to 3, and 3 back to 1. At level 2
    /// only ThreeClawStrike changes it, so it stays at 1 from the start.
    /// </summary>
    int skillManagement = 1;// 1爪击 2发狂 3反击



    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;

    /// <summary>
    /// Each pair holds the two attack values for one level and skill, named by level then skill: 11
    /// is level 1 skill 1, and 21 is level 2 skill 1. Update copies the matching pair into
    /// BasicAttributes.
    /// </summary>
    int pointPro11 = 8; int point11 = 4;
    int pointPro12 = 4; int point12 = 4;//野性扑杀给予对方一个战斗区1层强度3攻击力下降
    int pointPro13 = 7; int point13 = 3;
    int pointPro21 = 10; int point21 = 8;
    int pointPro22 = 4; int point22 = 2;

    GameObject PlayerAbnormalStateZone;//玩家受到的异常状态
    GameObject zone1;
    GameObject zone2;
    GameObject zone3;
    GameObject zone4;
    Transform battleAttackdown_1;//战斗区上的异常状态
    Transform battleAttackdown_2;//战斗区上的异常状态
    Transform battleAttackdown_3;//战斗区上的异常状态
    Transform battleAttackdown_4;//战斗区上的异常状态
    Transform bleed_;//猎手印记
    Transform bossAbnormalState;//Boss受到的异常状态
    Transform bossAttackUP;//boss受到的攻击力上升
    AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// Set while the AttackUP bonus is added to the level-1 values, so the bonus is added once and
    /// removed once.
    /// </summary>
    bool attackYON = false;//攻击力加1点
    bool passivityYON = false;//本回合被动已触发
    /// <summary>
    /// All five objects are looked up by exact name once, so they must already be active in the
    /// scene when the boss awakes.
    /// </summary>
    void Awake()
    {
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone");
        zone1 = GameObject.Find("Zone1");
        zone2 = GameObject.Find("Zone2");
        zone3 = GameObject.Find("Zone3");
        zone4 = GameObject.Find("Zone4");
    }
    void Start()
    {

    }
    void Update()
    {
        // Looked up again every frame because status objects are created and destroyed during
        // battle; a missing one gives null, which the skill methods treat as "create a new one".
        battleAttackdown_1 = zone1.transform.Find("AttackDown");
        battleAttackdown_2 = zone2.transform.Find("AttackDown");
        battleAttackdown_3 = zone3.transform.Find("AttackDown");
        battleAttackdown_4 = zone4.transform.Find("AttackDown");
        bleed_ = PlayerAbnormalStateZone.transform.Find("Bleed");
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();

        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)//这里检测到攻击力上升状态
        {
            // The component reference is kept after AttackUP disappears, so the removal branch can
            // still read the strength to subtract.
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        if (bossAttackUP != null && attackYON == false)//如果是boss有攻击力上升状态，就让自己的攻击力增加，且这里只做一次，不会每帧都触发
        {
            // Example: strength 2 turns 8/4 and 4/4 into 10/6 and 6/6; only the level-1 skill 1
            // and skill 2 values change.
            pointPro11 += bossAttackUPAbnormalInformation.strength;
            point11 += bossAttackUPAbnormalInformation.strength;
            pointPro12 += bossAttackUPAbnormalInformation.strength;
            point12 += bossAttackUPAbnormalInformation.strength;
            attackYON = true;
        }
        else if (bossAttackUP == null && attackYON == true)//攻击力上升状态没了，就减去他上升的攻击力。
        {
            pointPro11 -= bossAttackUPAbnormalInformation.strength;
            point11 -= bossAttackUPAbnormalInformation.strength;
            pointPro12 -= bossAttackUPAbnormalInformation.strength;
            point12 -= bossAttackUPAbnormalInformation.strength;
            attackYON = false;
        }



        if (basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro11;
                BasicAttributes.point = point11;
                // The hit count matches the skill text: two hits for skill 1, one for skill 2 and
                // three for skill 3.
                TurnEnd.NumberOfConsecutiveHits = 2;
            }
            else if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
                TurnEnd.NumberOfConsecutiveHits = 1;
            }
            else if (skillManagement == 3)
            {
                BasicAttributes.pointPro = pointPro13;
                BasicAttributes.point = point13;
                TurnEnd.NumberOfConsecutiveHits = 3;
            }
            RefreshCardDisplay();
            // Started every frame; the one-second wait and the enemyTurnBegin flag inside Action
            // let only one run act per enemy turn.
            StartCoroutine(Action());
        }
        // Level 2 has values for skills 1 and 2 only, and it leaves NumberOfConsecutiveHits
        // unchanged.
        if (basicAttributes.Lv == 2)
        {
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

        // Runs after the values are set, so the comparison uses this frame's point.
        Passivity();
    }
    /// <summary>
    /// 敌人回合行为
    /// </summary>
    /// <returns></returns>
    IEnumerator Action()
    {
        // During this second Passivity, which needs enemyTurnBegin to be false, gets its chance to
        // run each frame.
        yield return new WaitForSeconds(1f);
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        if (battleSystem.state == BattleState.EnemyTurn && BasicAttributes.enemyTurnBegin == false)
        {

            // Claimed before acting, so other Action runs that finish their wait during this turn
            // find it true and do nothing.
            BasicAttributes.enemyTurnBegin = true;
            Debug.Log("敌方回合开始");
            #region  敌人攻击
            Debug.Log("敌人攻击");

            if (skillManagement == 1)
            {
                ContinuousClawStrikes();
            }
            else if (skillManagement == 2)
            {
                WildHunting();
            }
            else if (skillManagement == 3)
            {
                ThreeClawStrike();
            }
            #endregion
            // The state goes back to PlayerTurn only while both the player and the boss have hp
            // above 0.
            if (DataManager.Instance.gameData.playerHp > 0 && BasicAttributes.hp > 0)//有玩家或敌人死了就不行动了
            {
                FindObjectOfType<BattleSystem>().ChangeState(BattleState.PlayerTurn);
            }

            Debug.Log("敌方回合结束");
            StartCoroutine(battleSystem.PlayerTurn());
            TurnEnd._EnemyTurnEnd = false;


        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // Cleared once the battle leaves the enemy turn, so the next enemy turn can be
            // claimed.
            BasicAttributes.enemyTurnBegin = false;
        }






    }//敌方回合




    #region 连续爪击
    /// <summary>
    /// Changes no attack values here; at level 1 it only moves the cycle to skill 2.
    /// </summary>
    public void ContinuousClawStrikes()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            skillManagement = 2;
        }
    }
    #endregion

    #region  野性扑杀
    public void WildHunting()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("野性扑杀");

            // Random.Range with ints excludes the upper bound, so zoneChoice is 1 to 4, one per
            // zone.
            int zoneChoice = UnityEngine.Random.Range(1, 5);//随机给予一个给一个战斗区1层强度3攻击力下降
            // Each zone branch works the same way on its own zone's AttackDown object.
            if (zoneChoice == 1)
            {
                // An existing debuff gains one stack and 3 strength; a new one gains 2 strength
                // and no stack.
                if (battleAttackdown_1 != null)//由于战斗区有两两叠加一层的能力，故有不同的判定，还得把层数和强度分开写，不能头直接toString
                {
                    // 如果已经有了，就增加层数，只会是叠加层数1，喂给他层数和层数的增加量；
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_1.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_1.gameObject, 3);
                }
                else if (battleAttackdown_1 == null)
                {
                    {
                        // 加载预制件
                        GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone1.transform);
                        // Named "AttackDown" so that the next frame's Find in Update picks it up,
                        // and a later hit on this zone takes the stacking branch.
                        effectInstance.name = "AttackDown";

                        // 修改指定子物体状态图标上的Text组件
                        AbnormalManager.AddAbnormalStrength(effectInstance.gameObject, 2);
                    }
                }
            }
            if (zoneChoice == 2)
            {
                if (battleAttackdown_2 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_2.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_2.gameObject, 3);
                }
                else if (battleAttackdown_2 == null)
                {
                    {
                        // 加载预制件
                        GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone2.transform);
                        effectInstance.name = "AttackDown";

                        // 修改指定子物体状态图标上的Text组件
                        AbnormalManager.AddAbnormalStrength(effectInstance.gameObject, 2);
                    }
                }
            }
            if (zoneChoice == 3)
            {
                if (battleAttackdown_3 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_3.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_3.gameObject, 3);
                }
                else if (battleAttackdown_3 == null)
                {
                    {
                        // 加载预制件
                        GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone3.transform);
                        effectInstance.name = "AttackDown";

                        // 修改指定子物体状态图标上的Text组件
                        AbnormalManager.AddAbnormalStrength(effectInstance.gameObject, 2);

                    }
                }
            }
            if (zoneChoice == 4)
            {
                if (battleAttackdown_4 != null)
                {
                    AbnormalManager.AddAbnormalNumber(battleAttackdown_4.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(battleAttackdown_4.gameObject, 3);
                }
                else if (battleAttackdown_4 == null)
                {
                    {
                        // 加载预制件
                        GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), zone4.transform);
                        effectInstance.name = "AttackDown";

                        // 修改指定子物体状态图标上的Text组件
                        AbnormalManager.AddAbnormalStrength(effectInstance.gameObject, 2);
                    }
                }
            }
            // Set only at level 1, together with the rest of this method.
            skillManagement = 3;
        }

    }
    #endregion

    #region 三连爪击
    public void ThreeClawStrike()
    {
        // When the boss moves first, an existing Bleed gets 999 more stacks and 2 more strength; a
        // new one is made with 998 stacks added and 1 strength.
        if (TurnEnd.BossFirstMove == true)
        {
            //给敌方999层强度2流血
            if (bleed_ != null)
            {
                AbnormalManager.AddAbnormalNumber(bleed_.gameObject, 999);
                AbnormalManager.AddAbnormalStrength(bleed_.gameObject, 2);
            }
            else if (bleed_ == null)
            {
                {
                    // 加载预制件
                    GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Bleed"), PlayerAbnormalStateZone.transform);
                    effectInstance.name = "Bleed";
                    //必须先层数后强度
                    AbnormalManager.AddAbnormalNumber(effectInstance.gameObject, 998);
                    AbnormalManager.AddAbnormalStrength(effectInstance.gameObject, 1);
                }
            }

        }
        // Resets to skill 1 at any level, closing the 1-2-3 cycle.
        skillManagement = 1;


    }
    #endregion
    /// <summary>
    /// 被动
    /// </summary>
    void Passivity()
    {
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        // Checked only before the enemy turn is claimed; passivityYON keeps it to once a turn.
        if (TurnEnd.TotalPoint < BasicAttributes.point && battleSystem.state == BattleState.EnemyTurn && BasicAttributes.enemyTurnBegin == false && !passivityYON)
        {
            // Set before bleed is applied, so later frames in the same enemy turn skip this block.
            passivityYON = true;
            //如果玩家的牌堆中的牌总攻击力值小于白狼的攻击力，给玩家施加流血状态
            if (bleed_ != null)
            {
                // An existing Bleed gains 999 stacks and 1 strength; a new one only gets 998
                // stacks added and no change to strength.
                AbnormalManager.AddAbnormalNumber(bleed_.gameObject, 999);
                AbnormalManager.AddAbnormalStrength(bleed_.gameObject, 1);
            }
            else if (bleed_ == null)
            {
                {
                    // 加载预制件
                    GameObject effectInstance = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Bleed"), PlayerAbnormalStateZone.transform);
                    effectInstance.name = "Bleed";
                    //必须先层数后强度
                    AbnormalManager.AddAbnormalNumber(effectInstance.gameObject, 998);
                }
            }
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // Cleared outside the enemy turn, so the passive can fire again on the next enemy
            // turn.
            passivityYON = false;
        }
    }

    /// <summary>
    /// 鼠标指针进入UI区域
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData) 
    { 
        // This EnablePreview is WhiteWolf's own static, separate from CardDrag.EnablePreview.
        if(EnablePreview)
        {
            StartPreView();
        }
    }

    /// <summary>
    /// 鼠标指针离开UI区域
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit (PointerEventData eventData) 
    {
        if(EnablePreview)
        {
            EndPreView();
        }
    }

    #region 详细预览
    //显示预览
    public GameObject EffectBox;//详情区
    /// <summary>
    /// RefreshCardDisplay writes the skill text only when EffectText is assigned.
    /// </summary>
    public TextMeshProUGUI EffectNameText;//名字
    public TextMeshProUGUI EffectText;//详情
    void StartPreView()
    {
        EffectBox.SetActive(true);//激活详情区
    }
    void EndPreView()
    {
        EffectBox.SetActive(false);
    }
    #endregion
    /// <summary>
    /// 刷新卡牌副本的显示情况
    /// </summary>
    void RefreshCardDisplay()
    {
        // Shows the shared static values, so any other object writing BasicAttributes.point,
        // pointPro or hp changes what this card displays.
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        pointText.text = BasicAttributes.point.ToString();
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();
        // Only level 1 has skill texts; at level 2 the name and effect text keep whatever they
        // last held.
        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if(skillManagement == 1)
            {
                EffectNameText.text = "连续爪击";
                EffectText.text = "攻击两次";
            }
            else if (skillManagement == 2)
            {
                EffectNameText.text = "野性扑杀";
                EffectText.text = "给予一个战斗区1层强度3攻击力下降";
            }
            else if (skillManagement == 3)
            {
                EffectNameText.text = "三连爪击";
                EffectText.text = "攻击力三次，如果先手则给予999层强度2流血";
            }

        }
    }
}
