/*
 * Ends the player's turn. TurnEnd1 starts a coroutine that copies the point of the card in each of
 * the four combat zones, runs their effects from zone 1 to zone 4, raises OnBattleTriggered and
 * calls Battle, which compares the total with BasicAttributes.pointPro to pick who strikes first
 * and pushes damage through shields into health on both sides. Unless the battle is then won or
 * lost, the played ids go into the discard pile, the cards are destroyed and BattleSystem moves to
 * EnemyTurn. WinOrLoseJudgment also runs each frame and after every damage step, opening the win
 * or loss panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Linq;

/// <summary>
/// An order of -99 runs this script's Awake and Update before scripts without an order attribute,
/// such as BattleSystem, so each frame's win or loss check comes before BattleSystem.Update.
/// </summary>
[DefaultExecutionOrder(-99)]
public class TurnEnd : MonoBehaviour
{

    public GameObject MyCombatZone1;//战斗区域1（我方）
    public GameObject MyCombatZone2;//战斗区域2（我方）
    public GameObject MyCombatZone3;//战斗区域3（我方）
    public GameObject MyCombatZone4;//战斗区域4（我方）
    public int playerHP;//玩家血量
    /// <summary>
    /// Subtracted from each of the boss's hits on the player.
    /// </summary>
    public static int playerDefense = 0;//玩家防御力
    public static int playerDamageTaken = 0;//玩家受到的伤害
    public static int DamageTaken = 0;//Boss受到的伤害
    public static bool _EnemyTurnEnd = false;
    /// <summary>
    /// True when the boss struck first in the last Battle call.
    /// </summary>
    public static bool BossFirstMove = false;    
    /// <summary>
    /// How many times a boss hit is added up; Awake and each use reset it to 1.
    /// </summary>
    public static int NumberOfConsecutiveHits = 1;//连击次数
    public static int TotalPoint=0; //总点数

    /// <summary>
    /// Zones 1 to 3 only; Battle uses it for the player's attack when the boss moves first.
    /// </summary>
    public static int TotalPoint3=0;//三行点数总量（用于Boss逻辑）
    public static int CardPoint_1;//卡牌1点数
    public static int CardPoint_2;//卡牌2点数
    public static int CardPoint_3;//卡牌3点数
    public static int CardPoint_4;//卡牌4点数
    [SerializeField]
    BattleSystem battleSystem;
    /// <summary>
    /// Zero stands for both an empty combat zone and a free discard pile entry.
    /// </summary>
    public const int EMPTY_SLOT = 0;

    private void Awake()
    {
        // Static fields keep their values across scene loads, so the hit count is reset for each
        // new battle scene.
        NumberOfConsecutiveHits = 1;
    }
    void Start()
    {
    }
    void Update()
    {
        // While either side is at 0 or below, Won or Lost runs again every frame.
        WinOrLoseJudgment();
    }
    
    #region 回合结束主逻辑
    public void TurnEnd1()
    {
        // The coroutine lets the card effects and the waits between them span several frames.
        StartCoroutine(TurnEnd_());
    }

    IEnumerator TurnEnd_()
    {
        // playerHP here is a copy of the saved health taken before the effects run; Battle itself
        // changes BattleSystem.playerHP.
        playerHP = DataManager.Instance.gameData.playerHp;
        //执行卡牌效果
        yield return StartCoroutine(ExecuteCardEffectsInOrder());
        //将回合转移给顺风耳
        if (battleSystem.state != BattleState.Won && battleSystem.state != BattleState.Lost)
            FindObjectOfType<BattleSystem>().ChangeState(BattleState.EnemyTurn);
        Debug.Log("我方回合结束");
    }
    /// <summary>
    /// 战斗方框获取卡牌方法
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private ThisCard GetCardEffect(Transform parent)
    {
        // Returns the first child carrying ThisCard in hierarchy order, or null when the zone has
        // none.
        foreach (Transform child in parent)
        {
            if (child.TryGetComponent<ThisCard>(out ThisCard card))
            {
                return card;
            }
        }
        return null;
    }
    /// <summary>
    /// 执行卡牌效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator ExecuteCardEffectsInOrder()
    {
        Debug.Log("执行卡牌效果");
        // 1.检测所有卡牌槽位上是否有卡牌 
        var Card_1 = GetCardEffect(MyCombatZone1.transform);
        // All four points are copied before any effect runs, so any change an effect makes to a
        // card's point after this does not reach the totals.
        if (Card_1 == null) { CardPoint_1 = 0; } else { CardPoint_1 = Card_1.point; }
        var Card_2 = GetCardEffect(MyCombatZone2.transform);
        if (Card_2 == null) { CardPoint_2 = 0; } else { CardPoint_2 = Card_2.point; }
        var Card_3 = GetCardEffect(MyCombatZone3.transform);
        if (Card_3 == null) { CardPoint_3 = 0; } else { CardPoint_3 = Card_3.point; }
        var Card_4 = GetCardEffect(MyCombatZone4.transform);
        if (Card_4 == null) { CardPoint_4 = 0; } else { CardPoint_4 = Card_4.point; }
        // 2.按列顺序执行效果
        if (Card_1 != null)
        {
            // Zones resolve strictly from 1 to 4 with a 0.02 s pause after each card; an empty
            // zone is skipped with no pause.
            Card_1.OnEffectSelected();
            yield return new WaitForSeconds(0.02f);//等待卡牌动画播放          
        }        
        if (Card_2 != null)
        {
            Card_2.OnEffectSelected();
            yield return new WaitForSeconds(0.02f);//等待卡牌动画播放
        }
        if (Card_3 != null)
        {
            Card_3.OnEffectSelected();
            yield return new WaitForSeconds(0.02f);//等待卡牌动画播放
        }
        if (Card_4 != null)
        {
            Card_4.OnEffectSelected();
            yield return new WaitForSeconds(0.02f);//等待卡牌动画播放
        }       
        // 触发战斗事件通知
        OnBattleTriggered?.Invoke();

        // OnBattleTriggered fires just before these sums. E.g. points 3, 5, 0, 2 give TotalPoint
        // 10 and TotalPoint3 8; zone 4 counts only in TotalPoint.
        TotalPoint = CardPoint_1 + CardPoint_2 + CardPoint_3 + CardPoint_4;//总点数运算
        TotalPoint3 = CardPoint_1 + CardPoint_2 + CardPoint_3;//三行时总点数运算
        // Battle runs within this frame; WinOrLoseJudgment inside it may already set Won or Lost.
        Battle();//进入战斗
        // A win or loss hides the cards and resets the discard pile inside Battle. The check
        // below then skips discarding, so those cards are not added to the fresh pile.
        _EnemyTurnEnd = true;
        yield return new WaitForSeconds(0.1f);//等待战斗结束
        
        if (battleSystem.state != BattleState.Won && battleSystem.state != BattleState.Lost)
        {
            EnterDiscardPocket();
        }
    }
    /// <summary>
    /// 战斗方法
    /// </summary>
    private void Battle()
    {   
        Debug.Log("开始战斗");
        // Cleared first because every hit loop below adds to it.
        playerDamageTaken = 0;//玩家受到伤害
        //boss先手
        if(TotalPoint < BasicAttributes.pointPro)
        {
            BossFirstMove = true;
            //玩家无盾
            if (BattleSystem.playerShields == 0)
            {
                Debug.Log("playerDefense1:" + playerDefense.ToString());
                // Each hit does pointPro minus playerDefense; e.g. pointPro 8, defense 3 and two
                // hits give 10. The floor at 0 comes only after the sum, so 2 against defense 5
                // twice gives -6, then 0.
                for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                { playerDamageTaken = (BasicAttributes.pointPro - playerDefense) + playerDamageTaken; }
                // Reset after one use, so extra hits apply only to the boss's next attack.
                NumberOfConsecutiveHits = 1;//清除连击次数
                if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                BattleSystem.playerHP -= playerDamageTaken;
                // Saved at once because WinOrLoseJudgment reads gameData.playerHp and
                // BattleSystem.Update reloads playerHP from gameData each frame.
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
            }
            //玩家有盾
            if (BattleSystem.playerShields != 0)
            {
                //盾被打穿
                if (BattleSystem.playerShields < 0)
                {
                    // A negative shield counts as broken: it is set to 0 and the full damage goes
                    // to health.
                    BattleSystem.playerShields = 0;
                    Debug.Log("playerDefense2:" + playerDefense.ToString());
                    for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                    { playerDamageTaken = (BasicAttributes.pointPro - playerDefense) + playerDamageTaken; }
                    NumberOfConsecutiveHits = 1;//清除连击次数
                    if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                    BattleSystem.playerHP -= playerDamageTaken;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                    WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                }
                //盾不破
                if (BattleSystem.playerShields > 0)
                {
                    // The shield is hit only when pointPro is positive.
                    if (BasicAttributes.pointPro > 0)
                    {
                        Debug.Log("playerDefense3:" + playerDefense.ToString());
                        for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                        { playerDamageTaken = (BasicAttributes.pointPro - playerDefense) + playerDamageTaken; }
                        NumberOfConsecutiveHits = 1;//清除连击次数
                        if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                        // The shield soaks the whole damage; only a negative remainder reaches
                        // health in the next check.
                        BattleSystem.playerShields -= playerDamageTaken; 
                        WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                    }
                    if (BattleSystem.playerShields < 0)
                    {
                        // Overflow example: shield 4 and damage 10 leave -6, so health drops by 6
                        // and the shield is set to 0.
                        BattleSystem.playerHP += BattleSystem.playerShields;//盾少时溢出的伤害继续攻击血量
                        BattleSystem.playerShields = 0;
                        DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                        WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                    }
                }
            }
            //boss无盾
            if (BattleSystem.Shields == 0)
            {
                // When the boss moves first the player's attack uses only zones 1 to 3; e.g.
                // TotalPoint3 8 against defense 2 deals 6. This runs even if the boss's attack
                // above brought the player to 0.
                DamageTaken = (TotalPoint3 - BasicAttributes.defense);//超伤害
                
                if (DamageTaken < 0) { DamageTaken = 0; }
                // BasicAttributes.Update redraws the boss bars from this shared value.
                BasicAttributes.hp -= DamageTaken;
                WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
            }
            //boss有盾
            if (BattleSystem.Shields != 0)
            {
                //盾被打穿
                if (BattleSystem.Shields < 0)
                {
                    // As for the player, a negative boss shield counts as broken and the full
                    // damage goes to health.
                    BattleSystem.Shields = 0;
                    DamageTaken = (TotalPoint3 - BasicAttributes.defense);//超伤害
                    if (DamageTaken < 0) { DamageTaken = 0; }
                    BasicAttributes.hp -= DamageTaken;
                    WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                }
                //盾不破
                if (BattleSystem.Shields > 0)
                {
                    if (TotalPoint3 > 0)
                    {
                        DamageTaken = (TotalPoint3 - BasicAttributes.defense);//超伤害
                        if (DamageTaken < 0) { DamageTaken = 0; }
                        // The shield absorbs damage before health does. This runs only when
                        // the player's attack is positive.
                        BattleSystem.Shields -= DamageTaken;//先扣盾点数
                    }
                    if (BattleSystem.Shields < 0)
                    {
                        // Adding the negative shield carries the rest into health: Shields -3
                        // lowers hp by 3.
                        BasicAttributes.hp += BattleSystem.Shields;//盾少时溢出的伤害继续攻击血量
                        BattleSystem.Shields = 0;
                        WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                    }
                    
                }
            }
        }
        //玩家先手
        else if(TotalPoint >= BasicAttributes.pointPro)
        {
            // The player moves first: the full four-zone total hits the boss, then the boss
            // counters only while its hp is still above 0.
            BossFirstMove = false;
            //boss无盾
            if (BattleSystem.Shields == 0)
            {
                // E.g. TotalPoint 10 against defense 3 takes 7 from boss health when it has no
                // shield.
                DamageTaken = (TotalPoint - BasicAttributes.defense);//超伤害
                if (DamageTaken < 0) { DamageTaken = 0; }
                BasicAttributes.hp -= DamageTaken;
                WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
            }
            //boss有盾
            if (BattleSystem.Shields != 0)
            {
                //盾被打穿
                if (BattleSystem.Shields < 0)
                {
                    BattleSystem.Shields = 0;
                    DamageTaken = (TotalPoint - BasicAttributes.defense);//超伤害
                    if (DamageTaken < 0) { DamageTaken = 0; }
                    BasicAttributes.hp -= DamageTaken;
                    WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                }
                //盾不破
                if (BattleSystem.Shields > 0)
                {
                    if (TotalPoint > 0)
                    {
                        DamageTaken = (TotalPoint - BasicAttributes.defense);//超伤害
                        if (DamageTaken < 0) { DamageTaken = 0; }
                        BattleSystem.Shields -= DamageTaken;//先扣盾点数
                    }
                    if (BattleSystem.Shields < 0)
                    {
                        BasicAttributes.hp += BattleSystem.Shields;//盾少时溢出的伤害继续攻击血量
                        BattleSystem.Shields = 0;
                        WinOrLoseJudgment();
                    }
                }
            }
            //玩家无盾（boss已倒下则不再反击）
            if (BattleSystem.playerShields == 0 && BasicAttributes.hp > 0)
            {
                // The counter builds each hit from BasicAttributes.point instead of pointPro; e.g.
                // point 5, defense 2 and one hit give 3.
                for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                { playerDamageTaken = (BasicAttributes.point - playerDefense) + playerDamageTaken; }
                NumberOfConsecutiveHits = 1;//清除连击次数
                if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                BattleSystem.playerHP -= playerDamageTaken;
                DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
            }
            //玩家有盾
            if (BattleSystem.playerShields != 0 && BasicAttributes.hp > 0)
            {
                //盾被打穿
                if (BattleSystem.playerShields < 0)
                {
                    BattleSystem.playerShields = 0;
                    for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                    { playerDamageTaken = (BasicAttributes.point - playerDefense) + playerDamageTaken; }
                    NumberOfConsecutiveHits = 1;//清除连击次数
                    if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                    BattleSystem.playerHP -= playerDamageTaken;
                    DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                    WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                }
                //盾不破
                if (BattleSystem.playerShields > 0)
                {
                    if (BasicAttributes.pointPro > 0)
                    {
                        for (int i = 0; i < NumberOfConsecutiveHits; i++)//伤害连击判定
                        { playerDamageTaken = (BasicAttributes.point - playerDefense) + playerDamageTaken; }
                        NumberOfConsecutiveHits = 1;//清除连击次数
                        if (playerDamageTaken < 0) { playerDamageTaken = 0; }
                        BattleSystem.playerShields -= playerDamageTaken;
                    }
                    if (BattleSystem.playerShields < 0)
                    {
                        BattleSystem.playerHP += BattleSystem.playerShields;//盾少时溢出的伤害继续攻击血量
                        BattleSystem.playerShields = 0;
                        DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
                        WinOrLoseJudgment(); //WinOrLose方法判断胜负方法
                    }
                }
            }
        }
        BasicAttributes.enemyTurnBegin = false;
        // Saved again so every path, including the shield-only ones, leaves gameData in step with
        // BattleSystem.playerHP.
        DataManager.Instance.gameData.playerHp = BattleSystem.playerHP;
        Debug.Log("战斗结束");
        // Final check after all damage; ChangeState ignores a repeated state.
        WinOrLoseJudgment();//回合结束，进行一次胜负判定
        RefreshCardDisplay();//刷新卡牌显示
    }
    #endregion
    /// <summary>
    /// 卡牌强行入弃牌区方法
    /// </summary>
    private void EnterDiscardPocket()
    {
        //获取所有卡牌
        var Card_1 = GetCardEffect(MyCombatZone1.transform);
        var Card_2 = GetCardEffect(MyCombatZone2.transform);
        var Card_3 = GetCardEffect(MyCombatZone3.transform);
        var Card_4 = GetCardEffect(MyCombatZone4.transform);
        int Card_1Id;
        //获取所有卡牌Id
        if (Card_1 == null) { Card_1Id = EMPTY_SLOT; } else { Card_1Id = Card_1.id; }
        int Card_2Id;
        if (Card_2 == null) { Card_2Id = EMPTY_SLOT; } else { Card_2Id = Card_2.id; }
        int Card_3Id;
        if (Card_3 == null) { Card_3Id = EMPTY_SLOT; } else { Card_3Id = Card_3.id; }
        int Card_4Id;
        if (Card_4 == null) { Card_4Id = EMPTY_SLOT; } else { Card_4Id = Card_4.id; }
        // 创建需要处理的卡牌ID数组
        int[] cardIdsToDiscard = new int[] {Card_1Id, Card_2Id, Card_3Id, Card_4Id};

        // 将卡牌ID填入弃牌区空缺位置
        int processedIndex = 0;
        // Empty (0) entries in the discard pile are filled with the four slot ids in order. An
        // empty slot writes 0, which leaves the entry free.
        for (int i = 0; i < DataManager.Instance.gameData.currentDiscardPocket.Count && processedIndex < cardIdsToDiscard.Length; i++)
        {
            // Example: pile [7, 0, 0, 0, 0, ...] and ids [3, 0, 5, 0] give [7, 3, 0, 5, 0, ...].
            // If fewer than four zero entries remain, the later ids are not recorded.
            if (DataManager.Instance.gameData.currentDiscardPocket[i] == EMPTY_SLOT)
            {
                DataManager.Instance.gameData.currentDiscardPocket[i] = cardIdsToDiscard[processedIndex];
                processedIndex++;
            }
        }
        #region 调试用：打印弃牌区数据
        string cardList = string.Join(", ", DataManager.Instance.gameData.currentDiscardPocket);
        Debug.Log($"当前弃牌区卡组状态：[{cardList}]");
        #endregion

        //获取所有卡牌
        var combatZone1 = MyCombatZone1.transform;
        var combatZone2 = MyCombatZone2.transform;
        var combatZone3 = MyCombatZone3.transform;
        var combatZone4 = MyCombatZone4.transform;
        //销毁战斗区域中的所有卡牌对象 
        #region 反向循环原地销毁
        for (int i = combatZone1.childCount - 1; i >= 0; i--)
        {
            // Destroy takes effect at the end of the frame, so the children stay in place while
            // this loop runs.
            Destroy(combatZone1.GetChild(i).gameObject);
        }
        for (int i = combatZone2.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone2.GetChild(i).gameObject);
        }
        for (int i = combatZone3.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone3.GetChild(i).gameObject);
        }
        for (int i = combatZone4.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone4.GetChild(i).gameObject);
        }
        #endregion
    }
    /// <summary>
    /// SelectCard is created under this object when the battle is won.
    /// </summary>
    public GameObject WinPanel;//胜利面板
    public GameObject WinPanelAlignment;//胜利技能卡面板选择对齐预制体
    public GameObject LostPanel;//失败面板
    /// <summary>
    /// Won runs again every frame while the boss is at 0 or below, so this flag keeps the card
    /// choice from being created more than once.
    /// </summary>
    private bool oneSelectCard = false;
    public GameObject cover;//盖住的背景，限制玩家操作用

    /// <summary>
    /// 胜利方法
    /// </summary>
    private void Won()
    {
        //获取所有卡牌
        var combatZone1 = MyCombatZone1.transform;
        var combatZone2 = MyCombatZone2.transform;
        var combatZone3 = MyCombatZone3.transform;
        var combatZone4 = MyCombatZone4.transform;
        //销毁战斗区域中的所有卡牌对象  
        #region 反向循环原地销毁
        for (int i = combatZone1.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone1.GetChild(i).gameObject);
        }
        for (int i = combatZone2.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone2.GetChild(i).gameObject);
        }
        for (int i = combatZone3.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone3.GetChild(i).gameObject);
        }
        for (int i = combatZone4.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone4.GetChild(i).gameObject);
        }
        #endregion
        WinPanel.SetActive(true);//激活胜利面板
        cover.SetActive(true);//激活背景
        if (!oneSelectCard)
        {
            GameObject selectCard = Instantiate(Resources.Load<GameObject>("Prefabs/SelectCard"), WinPanelAlignment.transform); selectCard.name = "SelectCard";//调用对齐预制体实例化方法
            oneSelectCard = true;
        }
        //重置玩家护盾   
        BattleSystem.playerShields = 0;
        //将弃牌堆中的卡牌全部清理并按照200张卡牌数量的列表补足
        DataManager.Instance.gameData.currentDiscardPocket.Clear();
        // Resetting the pile to 200 zeros gives the next battle an empty discard pile.
        DataManager.Instance.gameData.currentDiscardPocket.AddRange(System.Linq.Enumerable.Repeat(0, 200));
    }
    /// <summary>
    /// 失败方法
    /// </summary>
    private void Lost()
    {
        //获取所有卡牌
        var combatZone1 = MyCombatZone1.transform;
        var combatZone2 = MyCombatZone2.transform;
        var combatZone3 = MyCombatZone3.transform;
        var combatZone4 = MyCombatZone4.transform;
        //销毁战斗区域中的所有卡牌对象    
        #region 反向循环原地销毁
        for (int i = combatZone1.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone1.GetChild(i).gameObject);
        }
        for (int i = combatZone2.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone2.GetChild(i).gameObject);
        }
        for (int i = combatZone3.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone3.GetChild(i).gameObject);
        }
        for (int i = combatZone4.childCount - 1; i >= 0; i--)
        {
            Destroy(combatZone4.GetChild(i).gameObject);
        }
        #endregion
        // Unlike Won, no card choice is offered on a loss.
        LostPanel.SetActive(true);//激活失败面板
        cover.SetActive(true);//激活背景
        //重置玩家护盾     
        BattleSystem.playerShields = 0;
        //将弃牌堆中的卡牌全部清理并按照200张卡牌数量的列表补足
        DataManager.Instance.gameData.currentDiscardPocket.Clear();
        DataManager.Instance.gameData.currentDiscardPocket.AddRange(System.Linq.Enumerable.Repeat(0, 200));
    }
    /// <summary>
    /// 获胜判定方法
    /// </summary>
    private void WinOrLoseJudgment()
    {
        //血量为0时判定败北
        if(DataManager.Instance.gameData.playerHp <= 0)
        {
            // The player's loss is checked first and returns, so if both sides reach 0 in one call
            // the battle is lost.
            FindObjectOfType<BattleSystem>().ChangeState(BattleState.Lost);
            Lost();
            return;
        }
        //血量为0时判定胜利
        if (BasicAttributes.hp <= 0 )
        {
            FindObjectOfType<BattleSystem>().ChangeState(BattleState.Won);
            Won();
        }
    }

    /// <summary>
    /// 检测效果属性并动态展示方法   
    /// </summary>
    private void RefreshCardDisplay()
    {
    }
    /// <summary>
    /// 卡牌结算触发主方法
    /// </summary>
    public event System.Action OnBattleTriggered;
}
