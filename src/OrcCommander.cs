/*
 * An enemy card alternates two level 1 skills, a conditional defence buff and an attack buff with
 * a random discard, and its numbers grow as its health drops. Update looks up the hand area and
 * boss status container every frame, adds the boss AttackUP strength to both skills, publishes the
 * current skill's values to the static BasicAttributes fields, redraws, starts Action and runs
 * Passivity. Action waits a second and acts once per enemy turn through the static enemyTurnBegin
 * flag. Passivity measures health loss against quondamHP, which Awake captures from
 * BasicAttributes.hp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class OrcCommander : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 6;
    public string effectName = "兽人督军";
    public string description;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;
    public int cumulativeHP = 0;
    /// <summary>
    /// Set in Awake from the static BasicAttributes.hp, so that field must already hold the
    /// starting health when this object wakes.
    /// </summary>
    private int quondamHP;

    public static int levelId = 6;
    public static bool EnablePreview = true;
    //技能管理
    private int skillManagement = 1;

    //数值
    private int pointPro11 = 12;
    private int point11 = 6;

    //数值
    private int pointPro12 = 1;
    private int point12 = 1;

    //数值
    private int pointPro21 = 10;
    private int point21 = 8;

    //数值
    private int pointPro22;
    private int point22;


    //获取Boss异常状态容器
    private Transform bossAbnormalState;

    //获取Boss左侧增益
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    private bool attackYON = false;

    //获取手牌区容器
    private Transform bossDefenseUP;
    /// <summary>
    /// Looked up by name every frame. BloodthirstyRoar discards from this object's children.
    /// </summary>
    private GameObject handArea;

    //悬浮
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText; // 显示效果名称的组件
    public TextMeshProUGUI EffectText; // 显示效果说明的组件

    private void Awake()
    {
        quondamHP = BasicAttributes.hp;
    }
    void Start()
    {

    }

    void Update()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        handArea = GameObject.Find("Hand area");

        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;

        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)
        {
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }

        // Refreshed every frame, so WarhammerStruckForcefully decides from the current state
        // whether to stack on BossDefenseUP or create it.
        bossDefenseUP = bossAbnormalState.transform.Find("BossDefenseUP");
        // Example: an AttackUP of strength 2 appears, so skill 1 becomes 14/8 and skill 2 becomes
        // 3/3, and the same strength is taken off once the buff is gone.
        if ((bossAttackUP != null) && (!attackYON))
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
                // At level 1 this sets TurnEnd.NumberOfConsecutiveHits to 1 every frame, for both
                // skills.
                TurnEnd.NumberOfConsecutiveHits = 1;
            }
            else if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro12;
                BasicAttributes.point = point12;
                TurnEnd.NumberOfConsecutiveHits = 1;
            }
            RefreshCardDisplay();
            StartCoroutine(Action());
        }
        else if (basicAttributes.Lv == 2)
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

        // Runs after the values are published, so a bonus earned this frame reaches
        // BasicAttributes on the next frame.
        Passivity();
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
            if (skillManagement == 1)
            {
                WarhammerStruckForcefully();
            }
            else if (skillManagement == 2)
            {
                BloodthirstyRoar();
            }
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

    //战斧猛劈
    public void WarhammerStruckForcefully()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        Debug.Log("战斧猛劈");
        if (basicAttributes.Lv == 1)
        {
            // pointPro here is the value Update published for this skill. Example: with pointPro
            // 12, a TotalPoint of 10 earns the buff and 12 or more earns nothing. The skill still
            // moves to 2 either way.
            if (TurnEnd.TotalPoint < BasicAttributes.pointPro)
            {
                if (bossDefenseUP != null)
                {
                    AbnormalManager.AddAbnormalNumber(bossDefenseUP.gameObject, 1);
                    AbnormalManager.AddAbnormalStrength(bossDefenseUP.gameObject, 1);
                }
                else if (bossDefenseUP == null)
                {
                    // A new BossDefenseUP keeps its starting layers and strength; only the
                    // existing-buff branch adds 1 to each.
                    GameObject bossDefenseUp = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/BossDefenseUP"), bossAbnormalState);
                    bossDefenseUp.name = "BossDefenseUP";
                }
            }
            skillManagement = 2;
        }

    }

    //攻击
    public void BloodthirstyRoar()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("嗜血怒吼");
            if (bossAttackUP != null)
            {
                AbnormalManager.AddAbnormalNumber(bossAttackUP.gameObject, 1);
                AbnormalManager.AddAbnormalStrength(bossAttackUP.gameObject, 3);
            }
            else if (bossAttackUP == null)
            {
                // A new AttackUP starts at strength 1, so adding 2 gives 3, as an existing one gains
                // 3 and one layer.
                GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackUP"), bossAbnormalState);
                go.name = "AttackUP";
                AbnormalManager.AddAbnormalStrength(go.gameObject, 2);
            }

            //随机弃1张牌
            var childCount = handArea.transform.childCount;
            skillManagement = 1;
            if (childCount == 0)
            {
                return;
            }
            //生成一个随机数
            int randomIndex = UnityEngine.Random.Range(0, childCount);
            // 获取要删除的子物体的 Transform
            Transform targetTransform = handArea.transform.GetChild(randomIndex);
            ThisCard thisCard = targetTransform.GetComponent<ThisCard>();

            // The card id goes into the first slot holding 0. If no slot is 0, the id is not
            // recorded, but the card is still destroyed below.
            for (int i = 0; i < DataManager.Instance.gameData.currentDiscardPocket.Count; i++)
            {
                if (DataManager.Instance.gameData.currentDiscardPocket[i] == 0)
                {
                    DataManager.Instance.gameData.currentDiscardPocket[i] = thisCard.id;

                    break;
                }
            }
            // Unity destroys the object at the end of the frame, so the hand shows one fewer child
            // from the next frame on.
            Destroy(targetTransform.gameObject);
        }


    }

    /// <summary>
    /// Every full 10 points of health lost adds 1 to both skills' values. quondamHP moves down only
    /// by the tens counted, so the remainder carries over: going from 100 to 85 adds 1 and the
    /// extra 5 counts with the next loss. A heal does not lower the bonus, but the baseline does
    /// not move either.
    /// </summary>
    private void Passivity()
    {
        //每掉10血加1点伤害
        if (quondamHP > BasicAttributes.hp)
        {
            // Example: health going from 100 to 73 adds 27 / 10 = 2 to all four level 1 fields and
            // moves quondamHP to 80, keeping 7 for later.
            pointPro11 += (quondamHP - BasicAttributes.hp) / 10;
            point11 += (quondamHP - BasicAttributes.hp) / 10;

            pointPro12 += (quondamHP - BasicAttributes.hp) / 10;
            point12 += (quondamHP - BasicAttributes.hp) / 10;
            quondamHP -= (quondamHP - BasicAttributes.hp) / 10 * 10;
        }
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
        //获取属性加成
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        //刷新
        pointText.text = BasicAttributes.point.ToString(); // 更新文本内容
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();
        // Only EffectText is checked, so EffectNameText must be set whenever EffectText is. At
        // level 2 neither text is written, so the last level 1 text stays.
        if (EffectText != null)
        {
            //根据等级加载不同的技能文本
            if (basicAttributes.Lv == 1)
            {
                if (skillManagement == 1)
                {
                    EffectNameText.text = "战斧猛劈";
                    EffectText.text = "如果玩家总攻击力<攻击力，获得1层强度1防御力上升";
                }
                else if (skillManagement == 2)
                {
                    EffectNameText.text = "嗜血怒吼";
                    EffectText.text = "获得1层强度3攻击力上升,玩家随机弃1张牌";
                }
            }
        }
    }
}
