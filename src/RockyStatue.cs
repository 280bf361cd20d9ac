/*
 * Runs a rock golem boss with the same per-frame flow as the other bosses. Update adds or removes
 * the attack-up bonus, publishes the current skill's values, and starts a one-second Action
 * coroutine that runs a skill once per enemy turn. At level 1, skills 1 and 3 add 20 and 10 to the
 * static BattleSystem.Shields, while skills 2 and 4 only log. Each skill then selects the next one
 * in the cycle 1→2→3→4→1. Level 2 publishes separate values, but its skill calls change nothing.
 */
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RockyStatue : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int id = 4;
    public string effectName = "磐岩魔像";
    public string description;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI pointText;
    public TextMeshProUGUI pointProText;
    /// <summary>
    /// Only the level-1 branches of the skill methods advance this value, so at level 2 the
    /// selected skill stays where it was.
    /// </summary>
    private int skillManagement = 1;//  1大地护甲  2磐岩重拳  3蓄力震击  4地震践踏
    //抽象强度
    private int pointPro11 = 3;
    private int point11 = 3;
    private int pointPro12 = 20;
    private int point12 = 15;
    private int pointPro13;
    private int point13;
    private int pointPro14 = 30;
    private int point14 = 25;
    private int pointPro21 = 10;
    private int point21 = 8;
    private int pointPro22;
    private int point22;
    public static int levelId = 4;
    private Transform bossAbnormalState;
    private Transform bossAttackUP;
    private AbnormalInformation bossAttackUPAbnormalInformation;
    private bool attackYON;
    public static bool EnablePreview = true;
    public GameObject EffectBox;
    public TextMeshProUGUI EffectNameText;
    public TextMeshProUGUI EffectText;
    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        // Looked up every frame so that the AttackUP status appearing or expiring is seen on the
        // next frame.
        bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
        bossAttackUP = bossAbnormalState.transform.Find("AttackUP");
        if (bossAttackUP != null)
        {
            // 获取其身上的脚本组件
            bossAttackUPAbnormalInformation = bossAttackUP.GetComponent<AbnormalInformation>();
        }
        // 如果BOSS有攻击上升异常状态
        if (bossAttackUP != null && !attackYON)
        {
            // Example: with strength 5, pointPro12 goes from 20 to 25 and point12 from 15 to 20.
            // Slot 14 (30/25) never receives the bonus.
            pointPro11 += bossAttackUPAbnormalInformation.strength;
            point11 += bossAttackUPAbnormalInformation.strength;
            pointPro12 += bossAttackUPAbnormalInformation.strength;
            point12 += bossAttackUPAbnormalInformation.strength;
            attackYON = true;
        }
        else if (bossAttackUP == null && attackYON)
        {
            pointPro11 -= bossAttackUPAbnormalInformation.strength;
            point11 -= bossAttackUPAbnormalInformation.strength;
            pointPro12 -= bossAttackUPAbnormalInformation.strength;
            point12 -= bossAttackUPAbnormalInformation.strength;
            attackYON = false;
        }
        // 第一等级
        if (basicAttributes.Lv == 1)
        {
            //显示抽象强度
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
            StartCoroutine(Action());
        }
        // 第二等级
        if (basicAttributes.Lv == 2)
        {
            //显示抽象强度
            if (skillManagement == 1)
            {
                // Level 2 has values only for skills 1 and 2. Any other skillManagement value
                // leaves the previous BasicAttributes values in place.
                BasicAttributes.pointPro = pointPro21;
                BasicAttributes.point = point21;
            }
            if (skillManagement == 2)
            {
                BasicAttributes.pointPro = pointPro22;
                BasicAttributes.point = point22;
            }
            RefreshCardDisplay();
            StartCoroutine(Action());
        }

    }
    private IEnumerator Action()
    {
        // 等待 1 秒
        yield return new WaitForSeconds(1.0f);
        BattleSystem battleSystem = FindObjectOfType<BattleSystem>();
        // BasicAttributes.enemyTurnBegin is the same static flag the other bosses use. The first
        // coroutine to see EnemyTurn sets it, and later ones skip until the state changes.
        if (battleSystem.state == BattleState.EnemyTurn && !BasicAttributes.enemyTurnBegin)
        {
            // 敌人回合
            BasicAttributes.enemyTurnBegin = true;
            Debug.Log("敌方回合开始");
            Debug.Log("敌人攻击");
            if (skillManagement == 1)
            {

                EarthArmor();
            }
            else if (skillManagement == 2)
            {
                RockyPowerfulPunch();
            }
            else if (skillManagement == 3)
            {
                PowerfulImpactStrike();
            }
            else if (skillManagement == 4)
            {
                EarthquakeTragedy();
            }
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
    //磐岩魔像的技能
    public void EarthArmor()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("大地护甲");
            // Adds 20 to the static BattleSystem.Shields, not BattleSystem.playerShields.
            BattleSystem.Shields += 20;
            skillManagement = 2;
            return;
        }
    }
    public void RockyPowerfulPunch()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            // Only logs and moves on. The slot-12 values (20/15 plus any attack-up bonus) are what
            // Update publishes while this skill is selected.
            Debug.Log("磐岩重拳");
            skillManagement = 3;
            return;
        }
    }
    public void PowerfulImpactStrike()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("蓄力震击");
            // Adds 10 to BattleSystem.Shields, then selects skill 4.
            BattleSystem.Shields += 10;
            skillManagement = 4;
            return;
        }
    }
    public void EarthquakeTragedy()
    {
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        if (basicAttributes.Lv == 1)
        {
            Debug.Log("地震践踏");

            // Sets skillManagement back to 1 so the next enemy turn starts the cycle again with
            // EarthArmor.
            skillManagement = 1;
            return;
        }
    }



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



    private void RefreshCardDisplay()
    {
        // 更新卡牌显示内容
        BasicAttributes basicAttributes = GetComponent<BasicAttributes>();
        pointText.text = BasicAttributes.point.ToString();
        pointProText.text = BasicAttributes.pointPro.ToString();
        hpText.text = "生命值:" + BasicAttributes.hp.ToString();

        // The text is updated only at level 1. At level 2 the text left from the last level-1
        // skill stays on screen.
        if (EffectText != null && basicAttributes.Lv == 1)
        {
            if (skillManagement == 1)
            {
                EffectNameText.text = "大地护甲";
                EffectText.text = "获得20点护甲";
            }
            else if (skillManagement == 2)
            {
                EffectNameText.text = "磐岩重拳";
                EffectText.text = "";
            }
            else if (skillManagement == 3)
            {
                EffectNameText.text = "蓄力震击";
                EffectText.text = "获得10点护甲，下回合将造成大量伤害！";
            }
            else if (skillManagement == 4)
            {
                EffectNameText.text = "地震践踏";
                EffectText.text = "轰！";
            }
        }
    }

}
