/*
 * Runs the setup and the player's draws for a battle. Awake finds the four player combat zones and
 * the boss zone by name and spawns the boss chosen by BOSSManager.bossId under the boss zone;
 * Start copies the saved deck into currentDeck1 and starts the player turn, which tops the hand up
 * to seven cards. The static zones, player health and shield values are shared with TurnEnd, which
 * applies damage to them. Every frame Update reloads playerHP from the saved data and redraws the
 * health and shield texts.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// start is held only between Start and SetUpBattle; TurnEnd sets Won or Lost through ChangeState
/// and, while neither is set, passes the turn on as EnemyTurn.
/// </summary>
public enum BattleState { start, PlayerTurn, EnemyTurn, Won, Lost }
public class BattleSystem : MonoBehaviour
{
    public BattleState state;
    /// <summary>
    /// 战斗卡组
    /// </summary>
    public static List<int> currentDeck1 = new List<int>();
    public static GameObject MyCombatZone1;//战斗区域1（我方）
    public static GameObject MyCombatZone2;//战斗区域2（我方）
    public static GameObject MyCombatZone3;//战斗区域3（我方）
    public static GameObject MyCombatZone4;//战斗区域4（我方）
    public static GameObject BossZone;//Boss位置
    public static int playerHP;//玩家血量
    public static int playerShields = 0;//玩家护盾值
    public static int Shields = 0;//Boss护盾值
    public TextMeshProUGUI playerHPtext;
    public TextMeshProUGUI playerShieldstext;
    public TextMeshProUGUI Shieldstext;
    public int bossId;

    public GameObject handArea; //手牌区域  

    private void Awake()
    {
        MyCombatZone1 = GameObject.Find("MyCombatZone1");
        MyCombatZone2 = GameObject.Find("MyCombatZone2");
        MyCombatZone3 = GameObject.Find("MyCombatZone3");
        MyCombatZone4 = GameObject.Find("MyCombatZone4");
        BossZone = GameObject.Find("BossZone");
        // Called after BossZone is found, because the boss is parented under it.
        BOSSGenerate();
    }
    void Start()
    {
        state = BattleState.start;
        SetUpBattle();  
    }
    void Update()
    {
        // playerHP is reloaded from saved data every frame, so any change to it made elsewhere is
        // overwritten unless it was written back to gameData.
        playerHP = DataManager.Instance.gameData.playerHp;
        playerHPtext.text = playerHP.ToString();
        playerShieldstext.text = "我方护甲值:" + playerShields.ToString();
        RefreshCardDisplay();//刷新卡牌显示
    }
    public void ChangeState(BattleState newState)
    {
        if (state == newState)//如果当前状态与新状态相同，则不进行状态切换操作
        {
            return; // 状态未变化，无需操作
        }
        state = newState;
    }
    /// <summary>
    /// 设置战斗
    /// </summary>
    public void SetUpBattle()
    {
        state = BattleState.PlayerTurn;//设置先手为玩家
        // ToList makes a separate list, so zeroing drawn entries leaves the saved deck in gameData
        // unchanged.
        currentDeck1 = currentDeck.ToList();//赋值战斗卡组
        StartCoroutine(PlayerTurn());//进入玩家回合
    }
    /// <summary>
    /// 我方回合
    /// </summary>
    public IEnumerator PlayerTurn()
    {
        yield return new WaitForSeconds(0.01f);
        Debug.Log("我方回合开始");
        DrawHandCards();//抽卡
    }

    /// <summary>
    /// 将最新的卡组数据加载到动态卡组中
    /// </summary>
    private List<int> currentDeck => DataManager.Instance.gameData.currentDeck;
    /// <summary>
    /// 我方抽卡
    /// </summary>
    private void DrawHandCards()
    {
        Debug.Log("我方开始抽卡");
        int existingCards = handArea.transform.childCount; // 获取当前手牌数量
        // The hand is capped at seven cards, counted as the children of handArea.
        if (existingCards >= 7) return; // 手牌已满时跳过抽卡

        int cardsToDraw = 7 - existingCards; // 计算需要补充的卡牌数量
        for (int drawCount = 0; drawCount < cardsToDraw; drawCount++) // 循环补充卡牌
        {
            // A drawn card leaves a 0 in its place, so the deck keeps its length. When every entry
            // is 0, the deck is rebuilt from the non-zero ids in the discard pile, the pile is
            // reset to 200 zeros, and the draw goes on from the rebuilt deck.
            int zeroCount = 0;
            // 收集所有非0元素的位置
            List<int> validIndices = new List<int>();
            // An empty currentDeck1 never reaches the rebuild, since the zero count is checked
            // inside this loop; the draw then stops at the empty check below.
            for (int i = 0; i < currentDeck1.Count; i++)
            {              
                if (currentDeck1[i] != 0)
                    validIndices.Add(i);

                if (currentDeck1[i] == 0)
                {
                    zeroCount++;                    
                    // The count reaches the list length only at the last index and only when every
                    // entry was 0.
                    if (zeroCount == currentDeck1.Count)
                    {                        
                        // 取出弃牌区的非0元素作为新卡组
                        currentDeck1 = DataManager.Instance.gameData.currentDiscardPocket
                            .Where(id => id != 0)
                            .ToList();
                        // 清空列表并重新添加200个0
                        DataManager.Instance.gameData.currentDiscardPocket.Clear();
                        // After this the pile has 200 entries; EnterDiscardPocket only overwrites
                        // zero entries and never adds to it.
                        DataManager.Instance.gameData.currentDiscardPocket.AddRange(System.Linq.Enumerable.Repeat(0, 200));

                        // The rebuilt deck holds no zeros, so every index is valid.
                        validIndices = Enumerable.Range(0, currentDeck1.Count).ToList();
                        // Without the break the scan would go on over the new, possibly longer
                        // list and add its indices a second time.
                        break;
                    }               
                }
            }
            // 当没有可选卡牌时跳过抽卡
            if (validIndices.Count == 0) { Debug.Log("卡组已空"); return;}
            // Int Random.Range excludes its maximum, so this picks one of the valid positions
            // evenly; e.g. valid [1, 4] yields 1 or 4. If the discard pile held no ids, the
            // rebuilt deck is empty and the draw already stopped above.
            int randomIndex = validIndices[Random.Range(0, validIndices.Count)]; // 从有效位置中随机选择
            int value = currentDeck1[randomIndex];
            // Clearing the entry keeps the card from being drawn again and hides it from
            // BattleDeck's panel.
            currentDeck1[randomIndex] = 0;

            // 实例化卡牌预制体
            GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
            // 在实例化后立即设置卡牌ID
            ThisCard cardScript = temporaryCards.GetComponent<ThisCard>();
            cardScript.thisId = value;
            // 设置实例化对象名称
            GameObject newCard = Instantiate(temporaryCards, handArea.transform);            
            newCard.name = "Card Variant";
            Destroy(temporaryCards);
        }
    }

    /// <summary>
    /// 生成Boss的方法
    /// </summary>
    private void BOSSGenerate()
    {
        bossId = BOSSManager.bossId;
        // Ids 1 to 8 each map to one prefab under Prefabs/BOSSPrefabs; any other id spawns no
        // boss.
        if (bossId == 1)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/Slime"), BossZone.transform);
            BOSS.name = "Slime";
        }
        if (bossId == 2)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/GreenWingedBug"), BossZone.transform);
            BOSS.name = "GreenWingedBug";
        }
        if (bossId == 3)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/GoblinEngineer"), BossZone.transform);
            BOSS.name = "GoblinEngineer";
        }
        if (bossId == 4)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/RockyStatue"), BossZone.transform);
            BOSS.name = "RockyStatue";
        }
        if (bossId == 5)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/WhiteWolf"), BossZone.transform);
            BOSS.name = "WhiteWolf";
        }
        if (bossId == 6)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/OrcCommander"), BossZone.transform);
            BOSS.name = "OrcCommander";
        }
        if (bossId == 7)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/PumpkinMonster"), BossZone.transform);
            BOSS.name = "PumpkinMonster";
        }
        if (bossId == 8)
        {
            GameObject BOSS = Instantiate(Resources.Load<GameObject>("Prefabs/BOSSPrefabs/Vampire"), BossZone.transform);
            BOSS.name = "Vampire";
        }
    } 
    /// <summary>
    /// 检测效果属性并动态展示方法   
    /// </summary>
    private void RefreshCardDisplay()
    {
        playerHPtext.text = "生命:" + playerHP.ToString();
        playerShieldstext.text = "护甲:"  + playerShields.ToString();
        // Update loaded playerHP from gameData just before calling this, so within a frame this
        // writes back the value it read.
        DataManager.Instance.gameData.playerHp = playerHP;
        Shieldstext.text = "Boss护甲:" + Shields.ToString();
    }
}
