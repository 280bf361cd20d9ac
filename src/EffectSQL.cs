/*
 * Holds the card effect table and runs each effect by id against shared battle state. Awake fills
 * EffectSql with id, name and description entries and binds ids 1 to 11 to this instance's methods
 * in a static dictionary, which the static ExecuteEffect looks up. During the War scene, Update
 * finds the state containers, the existing state objects and the hand area every frame. The effect
 * methods use these references either to spawn a missing state or to raise an existing one through
 * AbnormalManager. The other effects change TurnEnd's per-zone points or BattleSystem's player
 * shields, or draw from BattleSystem's deck.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EffectSQL : MonoBehaviour
{
    /// <summary>
    /// Static; Awake clears it before adding, so a second EffectSQL instance or a reload of its
    /// scene does not add every entry again.
    /// </summary>
    public static List<Effect.CardEffect> EffectSql = new List<Effect.CardEffect>();
    /// <summary>
    /// Filled in Awake, so ExecuteEffect depends on an EffectSQL having woken first; its delegates
    /// are bound to whichever instance's Awake ran last.
    /// </summary>
    private static Dictionary<int, System.Action<ThisCard>> effectActions;

    public void Awake()
    {
        // 初始化所有效果
        EffectSql.Clear();
        // Entry 0 has no action in effectActions, so ExecuteEffect with id 0 only logs an error.
        EffectSql.Add(new Effect.CardEffect(0, "效果名字", "描述"));
        EffectSql.Add(new Effect.CardEffect(1, "无效果", " "));
        EffectSql.Add(new Effect.CardEffect(2, "古圣盾", "获得3点护甲"));
        EffectSql.Add(new Effect.CardEffect(3, "小恶魔", "再次结算这张卡的攻击力"));
        EffectSql.Add(new Effect.CardEffect(4, "青鬼头", "本次战斗其他牌攻击力+2"));
        EffectSql.Add(new Effect.CardEffect(5, "骑士幽灵", "攻击力等于你的护甲，获得2点护甲"));
        EffectSql.Add(new Effect.CardEffect(6, "辐射史莱姆", "敌方获得2层强度2防御力下降"));
        EffectSql.Add(new Effect.CardEffect(7, "全知之书", "获得1层强度1攻击力上升，1层强度1防御力上升，1层强度1获得护甲值上升"));
        EffectSql.Add(new Effect.CardEffect(8, "眼镜鼠", "抽两张牌"));
        EffectSql.Add(new Effect.CardEffect(9, "小南瓜1号", "获得2层强度1攻击力下降"));
        EffectSql.Add(new Effect.CardEffect(10, "小南瓜2号", "获得2层强度1防御力下降"));
        EffectSql.Add(new Effect.CardEffect(11, "大南瓜1号", "获得2层强度1攻击力下降和2层强度1防御力下降"));

        // 初始化效果映射字典
        effectActions = new Dictionary<int, System.Action<ThisCard>>
        {
            { 1, Strike }, {2, Block}, {3, DoubleBlow}, {4, AttackEnhancement}, {5, HeavyArmorCharge},
            {6, Smash}, {7, StrengBody}, {8, Bizarrerie}, {9, LittlePumpkinNo1}, {10, LittlePumpkinNo2}, {11, BigPumpkinNo1}
        };
    }


    private string sceneName;
    /// <summary>
    /// Parent under which a missing boss state is spawned.
    /// </summary>
    private Transform bossAbnormalState;
    /// <summary>
    /// Parent under which missing player states are spawned.
    /// </summary>
    private Transform playerAbnormalStateZone;
    /// <summary>
    /// Where Bizarrerie places drawn cards.
    /// </summary>
    private Transform handArea;
    /// <summary>
    /// Each state reference is null when no active object with that name existed at this
    /// component's last Update, and the effect methods take null to mean the state must be spawned.
    /// </summary>
    private Transform attackUP;
    private Transform attackDown;
    private Transform defenseUP;
    private Transform defenseDown;
    private Transform gainArmorUP;
    private Transform bossDefenseDown;
    void Update()
    {
        sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        // The lookups repeat every frame, so states spawned or removed during the battle are
        // picked up. GameObject.Find sees only active objects, and outside War the fields keep
        // their last values.
        if (sceneName == "War")
        {
            bossAbnormalState = GameObject.Find("BossAbnormalState")?.transform;
            playerAbnormalStateZone = GameObject.Find("PlayerAbnormalStateZone")?.transform;
            bossDefenseDown = GameObject.Find("BossDefenseDown")?.transform;
            attackUP= GameObject.Find("AttackUP")?.transform;
            attackDown= GameObject.Find("AttackDown")?.transform;
            defenseUP = GameObject.Find("DefenseUP")?.transform; 
            defenseDown = GameObject.Find("DefenseDown")?.transform;
            gainArmorUP = GameObject.Find("GainArmorUP")?.transform;
            handArea = GameObject.Find("Hand area")?.transform;

        }
    }

    /// <summary>
    /// ThisCard.OnEffectSelected calls this with the card's id; an id with no entry logs that id
    /// and does nothing else.
    /// </summary>
    public static void ExecuteEffect(int effectId, ThisCard card)
    {
        // 执行对应效果
        if (effectActions.TryGetValue(effectId, out var action))
        {
            action?.Invoke(card);
        }
        else
        {
            Debug.LogError($"找不到效果ID: {effectId}");
        }
    }

    public void Strike(ThisCard card)
    {
        Debug.Log("无效果");
    }

    public void Block(ThisCard card)
    {
        Debug.Log("获得3点护甲");
        // Adds to the static shield total and changes no zone points.
        BattleSystem.playerShields += 3;
    }

    public void DoubleBlow(ThisCard card)
    {
        Debug.Log("再次结算这张卡的攻击力");
        // The parent's name identifies the combat zone, and zone N owns TurnEnd.CardPoint_N; a
        // card outside the four zones changes nothing.
        string parentName = card.transform.parent.gameObject.name;

        if (parentName == "MyCombatZone1")
        {
            // Doubling counts this card's points a second time, so 6 becomes 12.
            TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + TurnEnd.CardPoint_1;
        }
        else if (parentName == "MyCombatZone2")
        {
            TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + TurnEnd.CardPoint_2;
        }
        else if (parentName == "MyCombatZone3")
        {
            TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + TurnEnd.CardPoint_3;
        }
        else if (parentName == "MyCombatZone4")
        {
            TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + TurnEnd.CardPoint_4;
        }
    }

    public void AttackEnhancement(ThisCard card)
    {
        Debug.Log("本次战斗其他牌攻击力+2");
        // Each other zone that holds a card gains 2 points, and empty zones are skipped. From zone
        // 1 with cards in zones 2 and 4, CardPoint_2 and CardPoint_4 rise by 2 and CardPoint_3
        // stays as it was.
        string parentName = card.transform.parent.gameObject.name;
        if (parentName == "MyCombatZone1")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + 2;
            }
        }
        else if(parentName == "MyCombatZone2")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + 2;
            }
        }
        else if (parentName == "MyCombatZone3")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone4))
            {
                TurnEnd.CardPoint_4 = TurnEnd.CardPoint_4 + 2;
            }
        }
        else if (parentName == "MyCombatZone4")
        {
            if (CheckChildrenExist(BattleSystem.MyCombatZone1))
            {
                TurnEnd.CardPoint_1 = TurnEnd.CardPoint_1 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone2))
            {
                TurnEnd.CardPoint_2 = TurnEnd.CardPoint_2 + 2;
            }
            if (CheckChildrenExist(BattleSystem.MyCombatZone3))
            {
                TurnEnd.CardPoint_3 = TurnEnd.CardPoint_3 + 2;
            }
        }
    }

    public void HeavyArmorCharge(ThisCard card)
    {
        Debug.Log("结算你的护甲的攻击力，之后获得2点护甲");
        string parentName = card.transform.parent.gameObject.name;
        // The zone's point is replaced, not added to, by the shield total read before the +2
        // below: with 4 shields the point becomes 4 and shields become 6.
        if (parentName == "MyCombatZone1")
        {
            TurnEnd.CardPoint_1 = BattleSystem.playerShields;
        }
        else if (parentName == "MyCombatZone2")
        {
            TurnEnd.CardPoint_2 = BattleSystem.playerShields;
        }
        else if (parentName == "MyCombatZone3")
        {
            TurnEnd.CardPoint_3 = BattleSystem.playerShields;
        }
        else if (parentName == "MyCombatZone4")
        {
            TurnEnd.CardPoint_4 = BattleSystem.playerShields;
        }
        BattleSystem.playerShields += 2;
    }

    public void Smash(ThisCard card)
    {
        Debug.Log("敌方获得2层强度2防御力下降");
        if (bossDefenseDown == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/BossDefenseDown"), bossAbnormalState);
            // Renamed so the next Update's Find matches it and later uses take the raise branch.
            spawnedItem.name = "BossDefenseDown";
            // A new state starts with count and strength 1 and gains 1 of each, while an existing
            // one gains 2 and 2.
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
            AbnormalManager.AddAbnormalStrength(spawnedItem.gameObject, 1);
        }
        else if (bossDefenseDown != null)
        {
            AbnormalManager.AddAbnormalNumber(bossDefenseDown.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(bossDefenseDown.gameObject, 2);
        }
    }

    public void StrengBody(ThisCard card)
    {
        Debug.Log("获得2层强度1攻击力上升，2层强度1防御力上升，2层强度1获得护甲值上升");
        // Each of the three player buffs is handled on its own: spawned and given 1 more count if
        // missing, or given 2 more counts and 1 more strength if found.
        if(attackUP == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackUP"), playerAbnormalStateZone);
            spawnedItem.name = "AttackUP";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if(attackUP != null)
        {
            AbnormalManager.AddAbnormalNumber(attackUP.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(attackUP.gameObject, 1);
        }

        if (defenseUP == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/DefenseUP"), playerAbnormalStateZone);
            spawnedItem.name = "DefenseUP";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (defenseUP != null)
        {
            AbnormalManager.AddAbnormalNumber(defenseUP.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(defenseUP.gameObject, 1);
        }

        if (gainArmorUP == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/GainArmorUP"), playerAbnormalStateZone);
            spawnedItem.name = "GainArmorUP";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (gainArmorUP != null)
        {
            AbnormalManager.AddAbnormalNumber(gainArmorUP.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(gainArmorUP.gameObject, 1);
        }
    }

    public void Bizarrerie(ThisCard card)
    {
        Debug.Log("抽两张牌");
        // Draws two cards, rescanning the deck on each pass, where 0 marks a slot already drawn.
        for (int i = 0; i < 2; i++)
        {
            int zeroCount = 0;
            List<int> notZeroIndices = new List<int>();
            for (int j = 0; j < BattleSystem.currentDeck1.Count; j++)
            {
                if (BattleSystem.currentDeck1[j] != 0)
                {
                    notZeroIndices.Add(j);
                }
                // zeroCount can equal Count only at the last index, when every slot is 0. The
                // nonzero ids of the discard pocket then become the new deck, and the pocket is
                // reset to 200 zero slots.
                if (BattleSystem.currentDeck1[j] == 0)
                {
                    zeroCount++;
                    if (zeroCount == BattleSystem.currentDeck1.Count)
                    {
                        // The rebuilt deck holds no zeros, so every index is valid.
                        BattleSystem.currentDeck1 = DataManager.Instance.gameData.currentDiscardPocket.Where(id => id != 0).ToList();
                        DataManager.Instance.gameData.currentDiscardPocket.Clear();
                        DataManager.Instance.gameData.currentDiscardPocket.AddRange(Enumerable.Repeat(0, 200));
                        notZeroIndices = Enumerable.Range(0, BattleSystem.currentDeck1.Count).ToList();
                        break;
                    }
                }
            }
            // Reached when the deck list is empty, or when a reshuffle found no nonzero ids in the
            // discard pocket; returning also drops any remaining draw.
            if (notZeroIndices.Count == 0)
            {
                Debug.Log("卡组已空");
                return;
            }
            // Random.Range with ints excludes the upper bound, so any listed index can be picked.
            // For deck [0,5,0,3] the pick is index 1 or 3, and that slot is then set to 0 so the
            // next pass cannot take it.
            int randomIndex = notZeroIndices[Random.Range(0, notZeroIndices.Count)];
            int randomValue = BattleSystem.currentDeck1[randomIndex];
            BattleSystem.currentDeck1[randomIndex] = 0;

            // The template receives the id first; the clone made under the hand area copies it,
            // and the template is then destroyed.
            GameObject temporaryCards = Instantiate(Resources.Load<GameObject>("Prefabs/Card Variant"));
            temporaryCards.GetComponent<ThisCard>().thisId = randomValue; 

            var newCard = Instantiate(temporaryCards, handArea);
            newCard.name = "Card Variant";
            Destroy(temporaryCards);
        }
    }

    public void LittlePumpkinNo1(ThisCard card)
    {
        Debug.Log("获得2层强度1攻击力下降");
        // Player-side debuff: spawned with 1 count if missing, otherwise given 2 more counts and 1
        // more strength.
        if (attackDown == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), playerAbnormalStateZone);
            spawnedItem.name = "AttackDown";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (attackDown != null)
        {
            AbnormalManager.AddAbnormalNumber(attackDown.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(attackDown.gameObject, 1);
        }
    }

    public void LittlePumpkinNo2(ThisCard card)
    {
        Debug.Log("获得2层强度1防御力下降");
        if (defenseDown == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/DefenseDown"), playerAbnormalStateZone);
            spawnedItem.name = "DefenseDown";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (defenseDown != null)
        {
            AbnormalManager.AddAbnormalNumber(defenseDown.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(defenseDown.gameObject, 1);
        }
    }

    public void BigPumpkinNo1(ThisCard card)
    {
        // Applies the attack debuff and then the defense debuff, each by the same spawn-or-raise
        // rule as the two smaller pumpkins.
        Debug.Log("获得2层强度1攻击力下降和2层强度1防御力下降");
        if (attackDown == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/AttackDown"), playerAbnormalStateZone);
            spawnedItem.name = "AttackDown";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (attackDown != null)
        {
            AbnormalManager.AddAbnormalNumber(attackDown.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(attackDown.gameObject, 1);
        }

        if (defenseDown == null)
        {
            var spawnedItem = Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/DefenseDown"), playerAbnormalStateZone);
            spawnedItem.name = "DefenseDown";
            AbnormalManager.AddAbnormalNumber(spawnedItem.gameObject, 1);
        }
        else if (defenseDown != null)
        {
            AbnormalManager.AddAbnormalNumber(defenseDown.gameObject, 2);
            AbnormalManager.AddAbnormalStrength(defenseDown.gameObject, 1);
        }
    }

    public void ForceParentUpdate()
    {
        var parent = transform.parent;
    }
    /// <summary>
    /// Returns false for a null zone or a zone with no children, so an unset zone counts as empty.
    /// </summary>
    public bool CheckChildrenExist(GameObject targetA)
    {
        if (targetA == null) return false;
        return targetA.transform.childCount > 0;
    }

}
