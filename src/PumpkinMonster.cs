/*
 * Runs a pumpkin boss in a turn-based card battle. Each frame it looks up scene objects again and
 * adds or removes a boss attack-up bonus. It then copies the current skill's values into
 * BasicAttributes statics and the UI, and starts an Action coroutine. Action waits one second and,
 * on the first check during the enemy turn, runs the skill chosen by skillManagement, then passes
 * the turn back to the player. At level 1 the four skills cycle 1→2→3→4→1 because each one sets
 * the next. All turn and combat state is kept in static fields of BasicAttributes, BattleSystem,
 * TurnEnd and DataManager.
 */
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PumpkinMonster : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 7;
    public string effectName = "南瓜怪";
    public string description;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;
    /// <summary>
    /// Selects both which values Update publishes and which skill Action runs. The skill methods
    /// move it forward, so the order is fixed. At level 2, Weeding, SowingPumpkins and GiantPumpkin
    /// leave it unchanged, while HarvestCeremony sets it to 4 at any level.
    /// </summary>
    private int skillManagement = 1;//  1除草  2南瓜播种  3丰收仪式  4巨大的南瓜!
    //抽象强度
    private int pointPro11;
    /// <summary>
    /// In each pair the first digit matches basicAttributes.Lv and the second matches
    /// skillManagement in Update (pointPro12 is read at Lv 1, skill 2). Fields without an
    /// initializer start at 0.
    /// </summary>
    private int point11;
    private int pointPro12;
    private int point12;
    private int pointPro13;
    private int point13;
    private int pointPro14;
    private int point14;
    private int pointPro21 = 16;
    private int point21 = 7;
    private int pointPro22;
    private int point22;
    private int pointPro23;
    private int point23;
    public static int levelId = 7;
    private GameObject handArea;
    private GameObject PlayerAbnormalStateZone;
    private GameObject Zone1;
    private GameObject Zone2;
    private GameObject Zone3;
    private GameObject Zone4;
    private Transform bossAbnormalState;
    private Transform dodge;
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    /// <summary>
    /// True while the attack-up strength has been added to slots 11 and 12. This makes the bonus go
    /// on exactly once when the status appears and come off exactly once when it disappears.
    /// </summary>
    private bool attackYON;
    private Transform parasitism_1;
    private Transform parasitism_2;
    private Transform parasitism_3;
    private Transform parasitism_4;
    public static bool EnablePreview = true;
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText;
    public TextMeshProUGUI EffectText;
    void Awake()
    {
        // These four lookups run once. Update calls transform.Find on Zone1–Zone4 every frame, so
        // all four must exist by name when the scene loads.
        PlayerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone");
        Zone1 = GameObject.Find("Zone1");
        Zone2 = GameObject.Find("Zone2");
        Zone3 = GameObject.Find("Zone3");
        Zone4 = GameObject.Find("Zone4");
    }
    // Start is called before the first frame update
    void Start()
    {
        // Runs once before the first Update, so the two passive cards are in the deck before any
        // turn logic runs.
        Passivity();
    }

    // Update is called once per frame
    void Update()
    {
        // These are refreshed every frame so that objects created or destroyed since the last
        // frame are picked up. Examples are a "Poisoning" child spawned by Weeding and an
        // "AttackUP" status that has expired.
        handArea = GameObject.Find("Hand area");
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        dodge = GameObject.Find("Dodge")?.transform;
        parasitism_1 = Zone1.transform.Find("Poisoning");
        parasitism_2 = Zone2.transform.Find("Poisoning");
        parasitism_3 = Zone3.transform.Find("Poisoning");
        parasitism_4 = Zone4.transform.Find("Poisoning");
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)
        {
            // 获取其身上的脚本组件
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // 如果BOSS有攻击上升异常状态
        if (bossAttackUP != null && !attackYON)
        {
            // Example: with AttackUP strength 3, pointPro11 and point11 go from 0 to 3, and
            // pointPro12 and point12 from 0 to 3. Slots 13 and 14 never get the bonus.
            pointPro11 += bossAttackUPAbnormalInformation.strength;
            point11 += bossAttackUPAbnormalInformation.strength;
            pointPro12 += bossAttackUPAbnormalInformation.strength;
            point12 += bossAttackUPAbnormalInformation.strength;
            attackYON = true;
        }
        else if (bossAttackUP == null && attackYON)
        {
            // The bonus is removed using the AbnormalInformation cached on an earlier frame,
            // because the lookup now returns null. The amount subtracted is the strength last read
            // while the status was present.
            pointPro11 -= bossAttackUPAbnormalInformation.strength;
            point11 -= bossAttackUPAbnormalInformation.strength;
            pointPro12 -= bossAttackUPAbnormalInformation.strength;
            point12 -= bossAttackUPAbnormalInformation.strength;
            attackYON = false;
        }
        // 第一等级
        if (basicAttributes.Lv == 1)
        {

            // The values go into static BasicAttributes fields, so anything reading
            // BasicAttributes.point or pointPro sees the values for the skill about to be used.
            // Slots 13 and 14 are never assigned, so they publish 0.
            if (skillManagement == 1)
            {
                BasicAttributes.pointPro = pointPro11;
                BasicAttributes.point = point11;
            }
            if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
            }
            if (skillManagement == 3)
            {
                BasicAttributes.pointPro = pointPro13;
                BasicAttributes.point = point13;
            }
            if (skillManagement == 4)
            {
                BasicAttributes.pointPro = pointPro14;
                BasicAttributes.point = point14;
            }
            RefreshCardDisplay();
            // A new Action coroutine starts on every frame at this level. Each one waits a second
            // and checks independently. The static enemyTurnBegin flag lets only the first one
            // that sees EnemyTurn run a skill. The rest do nothing until a coroutine observes a
            // non-enemy state and clears the flag.
            StartCoroutine(Action());
        }
        // 第二等级
        if (basicAttributes.Lv == 2)
        {
            // Level 2 does not copy any point or pointPro slot, so the display shows whatever
            // values BasicAttributes last held.
            RefreshCardDisplay();
            StartCoroutine(Action());
        }

    }
    private IEnumerator Action()
    {
        // 等待 1 秒
        yield return new WaitForSeconds(1.0f);
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        // This is checked after the delay, so the state is whatever BattleSystem holds one second
        // after the frame that started this coroutine.
        if (battleSystem.state == BattleState.EnemyTurn && !BasicAttributes.enemyTurnBegin)
        {
            // 敌人回合
            BasicAttributes.enemyTurnBegin = true;
            Debug.Log("敌方回合开始");
            Debug.Log("敌人攻击");
            if (skillManagement == 1)
            {
                Weeding();
            }
            else if (skillManagement == 2)
            {
                SowingPumpkins();
            }
            else if (skillManagement == 3)
            {
                HarvestCeremony();
            }
            else if (skillManagement == 4)
            {
                GiantPumpkin();
            }
            // The state switches to PlayerTurn only while both the player's HP and the boss's hp
            // are positive. The PlayerTurn coroutine and the TurnEnd flag below still run when
            // either has reached zero.
            if (DataManager.Instance.gameData.playerHp > 0 && BasicAttributes.hp > 0)
            {
                // 回合交换到玩家
                FindObjectOfType<BattleSystem>().ChangeState(BattleState.PlayerTurn);
            }
            Debug.Log("敌方回合结束");
            // 恢复玩家的生命值和护盾值
            StartCoroutine(battleSystem.PlayerTurn());
            TurnEnd._EnemyTurnEnd = false;
        }
        else if (battleSystem.state != BattleState.EnemyTurn)
        {
            // 如果不是敌人回合，重置 EnemyTurnBegin
            BasicAttributes.enemyTurnBegin = false;
        }
    }
    /// <summary>
    /// At level 1, applies Parasitism to two different zones, picking them at random from the four.
    /// </summary>
    public void Weeding()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("除草");
            // Random.Range with int arguments excludes the upper bound, so both picks are in 1–4.
            // The do-while rerolls the second pick until it differs from the first, e.g. first 3,
            // second rerolled while it keeps coming up 3.
            int randomNumber1 = Random.Range(1, 5);
            int randomNumber2;
            do
            {
                randomNumber2 = Random.Range(1, 5);
            } while (randomNumber2 == randomNumber1);
            // The parasitism_N fields were set by Update earlier in the same frame, before the
            // coroutine resumed. An object instantiated here is not in those fields yet. Because
            // the two picks always differ, no zone is handled twice in one call, so each null
            // check still reflects that zone's real state.
            if (randomNumber1 == 1)
            {
                // A zone without "Poisoning" gets a new Parasitism object that gains 2 number and
                // 1 strength; an existing one gains 3 and 2. The new one is named "Poisoning" so
                // that Update's Find locates it next frame.
                if (parasitism_1 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone1.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_1 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_1.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_1.gameObject, 2);
                }
            }
            else if (randomNumber1 == 2)
            {
                if (parasitism_2 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone2.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_2 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_2.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_2.gameObject, 2);
                }
            }
            else if (randomNumber1 == 3)
            {
                if (parasitism_3 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone3.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_3 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_3.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_3.gameObject, 2);
                }
            }
            else if (randomNumber1 == 4)
            {
                if (parasitism_4 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone4.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_4 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_4.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_4.gameObject, 2);
                }
            }
            // Same handling as the first pick, applied to the second, different zone.
            if (randomNumber2 == 1)
            {
                if (parasitism_1 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone1.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_1 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_1.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_1.gameObject, 2);
                }
            }
            else if (randomNumber2 == 2)
            {
                if (parasitism_2 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone2.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_2 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_2.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_2.gameObject, 2);
                }
            }
            else if (randomNumber2 == 3)
            {
                if (parasitism_3 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone3.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_3 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_3.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_3.gameObject, 2);
                }
            }
            else if (randomNumber2 == 4)
            {
                if (parasitism_4 == null)
                {
                    GameObject parasitism = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/Parasitism"), Zone4.transform);
                    parasitism.name = "Poisoning"; // 修改生成物体的名字
                    AbnormalManager.AddAbnormalNumber(parasitism.gameObject, 2);
                    AbnormalManager.AddAbnormalStrength(parasitism.gameObject, 1);
                }
                else if (parasitism_4 != null)
                {
                    AbnormalManager.AddAbnormalNumber(parasitism_4.gameObject, 3);
                    AbnormalManager.AddAbnormalStrength(parasitism_4.gameObject, 2);
                }
            }
            // Only the level-1 path moves on to skill 2. At other levels the call does nothing and
            // the same skill stays selected.
            skillManagement = 2;
            return;
        }
    }
    /// <summary>
    /// At level 1, Random.Range(1, 3) returns 1 or 2 with equal chance. The result adds card id 9
    /// or 10 to the static BattleSystem.currentDeck1, then selects skill 3.
    /// </summary>
    public void SowingPumpkins()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("南瓜播种");
            int randomNumber = Random.Range(1, 3);
            if (randomNumber == 1)
            {
                BattleSystem.currentDeck1.Add(9);
            }
            else if (randomNumber == 2)
            {
                BattleSystem.currentDeck1.Add(10);
            }
            skillManagement = 3;
            return;
        }

    }
    /// <summary>
    /// Deals 4 damage for each matching card in the player's hand, minus TurnEnd.playerDefense,
    /// with a floor of 0. This is not gated by level. Example: 3 matching cards and defense 5 give
    /// 12 − 5 = 7.
    /// </summary>
    public void HarvestCeremony()
    {
        //敌方伤害
        int pumpkin = 0;//计算玩家手牌南瓜数量
        Debug.Log("丰收仪式");
        // handArea comes from Update's per-frame lookup. Every child is expected to carry a
        // ThisCard component, and a card counts only when its cardName equals one of the three
        // listed names.
        foreach (Transform child in handArea.transform)
        {
            // 获取子物体上的脚本组件
            ThisCard cardInfo = child.GetComponent<ThisCard>();
            if (cardInfo.cardName == "小南瓜1号" || cardInfo.cardName == "小南瓜2号" || cardInfo.cardName == "大南瓜1号")
            {
                pumpkin++;
            }
        }
        // Handles three shield cases. At zero, all damage goes to HP. A negative value is reset to
        // 0 and treated the same way. A positive value absorbs the damage first.
        if (BattleSystem.playerShields == 0)
        {
            TurnEnd.playerDamageTaken = pumpkin * 4 - TurnEnd.playerDefense;
            if (TurnEnd.playerDamageTaken < 0)
            {
                TurnEnd.playerDamageTaken = 0;
            }
            DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp - TurnEnd.playerDamageTaken;
            Debug.Log(BattleSystem.playerHP);
        }
        if (BattleSystem.playerShields != 0)
        {
            if (BattleSystem.playerShields < 0)
            {
                BattleSystem.playerShields = 0;
                TurnEnd.playerDamageTaken = pumpkin * 4 - TurnEnd.playerDefense;
                if (TurnEnd.playerDamageTaken < 0)
                {
                    TurnEnd.playerDamageTaken = 0;
                }
                DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp - TurnEnd.playerDamageTaken;
            }
            if (BattleSystem.playerShields > 0)
            {
                // With positive shields the damage goes to the shields first; the branch below
                // moves what is left over onto HP.
                if (pumpkin * 4 > 0)
                {
                    TurnEnd.playerDamageTaken = pumpkin * 4 - TurnEnd.playerDefense;
                    if (TurnEnd.playerDamageTaken < 0)
                    {
                        TurnEnd.playerDamageTaken = 0;
                    }
                    BattleSystem.playerShields -= TurnEnd.playerDamageTaken;
                }
                // Example: shields 4 and damage 7 leave shields at −3. HP then drops by 3 and the
                // shields are set to 0.
                if (BattleSystem.playerShields < 0)
                {
                    DataManager.Instance.gameData.playerHp = DataManager.Instance.gameData.playerHp + BattleSystem.playerShields;
                    BattleSystem.playerShields = 0;
                }
            }
        }
        // This runs at every level, so after this skill the cycle always moves to skill 4.
        skillManagement = 4;
    }
    /// <summary>
    /// At level 1, adds card id 11 to the player's deck and sets skillManagement back to 1, closing
    /// the four-skill cycle.
    /// </summary>
    public void GiantPumpkin()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("巨大南瓜!");

            BattleSystem.currentDeck1.Add(11);
            skillManagement = 1;
            return;
        }
    }
    //boss的被动
    private void Passivity()
    {
        // The passive puts cards 9 and 10 into currentDeck1 once per spawn, because Start calls it
        // and nothing else does.
        BattleSystem.currentDeck1.Add(9);
        BattleSystem.currentDeck1.Add(10);
    }


    /// <summary>
    /// EnablePreview is static, so switching it off disables hover previews for every
    /// PumpkinMonster at once.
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
    /// Shows the static BasicAttributes values, not this object's own fields. The effect name and
    /// text change only at level 1 and when EffectText is assigned. Otherwise the previous text
    /// stays on screen.
    /// </summary>
    private void RefreshCardDisplay()
    {
        // 更新卡牌显示内容
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        pointText.text = BasicAttributes.point.ToString();
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();

        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                EffectNameText.text = "除草";
                EffectText.text = "给予随机两个战斗区3层强度2寄生";
            }
            if (skillManagement == 2)
            {
                EffectNameText.text = "南瓜播种";
                EffectText.text = "随机将一张小南瓜1号或一张小南瓜2号洗入玩家卡组";
            }
            if (skillManagement == 3)
            {
                EffectNameText.text = "丰收仪式";
                EffectText.text = "玩家手牌每有一张南瓜则给予4点伤害（可以被护盾抵消）";
            }
            if (skillManagement == 4)
            {
                EffectNameText.text = "巨大南瓜!";
                EffectText.text = "将一张大南瓜1号洗入玩家卡组";
            }
        }
    }

}
