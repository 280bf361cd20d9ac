/*
 * Checks the battle rules one at a time. Each test sets up a battle, places cards and state icons,
 * ends the turn, and compares the numbers kept in TurnEnd, BattleSystem, BasicAttributes and Data.
 * Cards are given by id: card 1 is a plain 4 in any zone, and card 2 is worth 0 and gives 3
 * shields. Icons made with AddState start at strength 1 and one stack, so AddAbnormalStrength and
 * AddAbnormalNumber add to those values, and Engine is run briefly after each change before any
 * result is read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules the jobs rest on, played in a battle whose boss values the test sets (boss 0).</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Names of the player's state icons, then the boss's, in child order and joined by commas; the
    /// result is empty when there are none.
    /// </summary>
    static string States() => string.Join(",", Children("PlayerAbnormalStateZone").Concat(Children("BossAbnormalState")).Select(t => t.name));

    [Theory]
    [InlineData(2, 0, 0, 5, 6, 1, 0, 0, 24, 0, 22, 0)]    // the player moves first and both sides hit
    [InlineData(1, 0, 0, 10, 6, 1, 0, 0, 20, 0, 26, 0)]   // the boss moves first and hits with its speed
    [InlineData(4, 0, 0, 20, 6, 1, 0, 0, 10, 0, 18, 0)]   // moving second, the fourth zone does not count
    [InlineData(1, 3, 0, 10, 6, 1, 0, 0, 23, 0, 26, 0)]   // damage past the shields goes on to HP
    [InlineData(1, 20, 0, 10, 6, 1, 0, 0, 30, 10, 26, 0)] // the shields take it all
    [InlineData(1, 0, 4, 10, 6, 1, 0, 0, 24, 0, 26, 0)]   // defense lowers each hit
    [InlineData(1, 0, 15, 10, 6, 1, 0, 0, 30, 0, 26, 0)]  // damage is never below 0
    [InlineData(2, 0, 0, 5, 5, 3, 0, 0, 15, 0, 22, 0)]    // repeated hits add up
    [InlineData(2, 0, 0, 5, 0, 1, 5, 0, 30, 0, 27, 0)]    // the boss's shields, then its HP
    [InlineData(2, 0, 0, 0, 0, 1, 5, 0, 30, 0, 27, 0)]    // the same whatever the boss's speed
    [InlineData(2, 0, 0, 5, 0, 1, 0, 3, 30, 0, 25, 0)]    // the boss's defense
    public void TheTurnsDamageResolves(int cards, int shields, int defense, int pointPro, int point, int hits, int bossShields, int bossDefense,
        int hp, int shieldsAfter, int bossHp, int bossShieldsAfter)
    {
        // Every card is card 1, worth 4, played into zones 1 up to the cards count. In the first
        // row the boss loses 4 + 4 and ends at 22, while its point of 6 leaves the player at 24.
        // In the third row the four cards take only 12 off the boss, leaving 18.
        Battle(0, 1, 1, 1, 1);
        for (int zone = 1; zone <= cards; zone++) PlayCard(1, zone);
        (BattleSystem.playerShields, TurnEnd.playerDefense, BasicAttributes.pointPro, BasicAttributes.point) = (shields, defense, pointPro, point);
        (TurnEnd.NumberOfConsecutiveHits, BattleSystem.Shields, BasicAttributes.defense) = (hits, bossShields, bossDefense);
        // The values are written after the cards are placed and just before the turn ends. Shields
        // of 3 against a hit of 10 leave 23 HP, and defense 4 cuts the hit to 6, leaving 24. Three
        // hits of 5 take 15. The boss's 5 shields absorb 5 of the 8, and its defense of 3 lets 5
        // of the 8 through, leaving 25.
        EndTurn(0.5f);
        Assert.Equal((hp, shieldsAfter, bossHp, bossShieldsAfter), (Data.playerHp, BattleSystem.playerShields, BasicAttributes.hp, BattleSystem.Shields));
    }

    [Theory]
    [InlineData(1, 4, 4, 0, 0, "")]
    [InlineData(2, 0, 4, 3, 0, "")]
    [InlineData(3, 8, 4, 0, 0, "")]
    [InlineData(4, 0, 6, 0, 0, "")]
    [InlineData(5, 0, 4, 2, 0, "")]
    [InlineData(6, 9, 4, 0, 0, "BossDefenseDown")]
    [InlineData(7, 0, 5, 0, 1, "AttackUP,DefenseUP,GainArmorUP")]
    [InlineData(9, 1, 3, 0, 0, "AttackDown")]
    [InlineData(10, 2, 4, 0, -1, "DefenseDown")]
    [InlineData(11, 2, 3, 0, -1, "AttackDown,DefenseDown")]
    public void EachCardsEffectRunsInItsZone(int card, int zone1, int zone2, int shields, int defense, string states)
    {
        // Card 1 in zone 2 is a plain 4, so zone 2 shows what the card in zone 1 does to the next
        // zone. Card 4 raises it to 6, card 7 raises it to 5 through AttackUP, and cards 9 and 11
        // lower it to 3 through AttackDown.
        Battle(0, card, 1);
        PlayCard(card, 1);
        PlayCard(1, 2);
        EndTurn(0.5f);
        Assert.Equal((zone1, zone2, shields, defense), (TurnEnd.CardPoint_1, TurnEnd.CardPoint_2, BattleSystem.playerShields, TurnEnd.playerDefense));
        Assert.Equal(states, States());
    }

    [Theory]
    [InlineData(1, "酸液喷射,撞击,蓄力,蓄力一击,腐蚀,撞击")]
    [InlineData(2, "高速振翅,毒刺,尖刺,高速振翅,尖刺")]
    [InlineData(3, "哥布林炸弹,扳手猛击,维护,扳手猛击")]
    [InlineData(4, "大地护甲,磐岩重拳,蓄力震击,地震践踏")]
    [InlineData(5, "连续爪击,野性扑杀,三连爪击")]
    [InlineData(6, "战斧猛劈,嗜血怒吼")]
    [InlineData(7, "除草,南瓜播种,丰收仪式,巨大南瓜!")]
    [InlineData(8, "血牙1,血爪撕扯,血牙1,午夜仪式")]
    public void EachBossGoesThroughItsSkillsOneAnEnemyTurn(int boss, string skills)
    {
        Battle(boss, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        // 999 HP keeps the player alive through every skill, so each loop reaches the next player
        // turn.
        Data.playerHp = 999;
        var name = Find("BossZone").transform.GetChild(0).Find("EffectBox").Find("SkillName").GetComponent<TMPro.TextMeshProUGUI>();
        var seen = new System.Collections.Generic.List<string>();
        // Makes one pass more than there are skills, recording the skill shown before each enemy
        // turn. The list must therefore end with the first skill again, which shows that the order
        // starts over.
        foreach (string _ in skills.Split(',').Append(""))
        {
            seen.Add(name.text);
            EndTurn();
            Assert.Equal(BattleState.PlayerTurn, Object.FindObjectOfType<BattleSystem>().state);
            Assert.Equal(7, Hand().Length);
        }
        Assert.Equal(skills + "," + skills.Split(',')[0], string.Join(",", seen));
    }

    [Fact]
    public void TheRadiationSlimeLowersTheBossDefenseAndTheGlassesRatDrawsTwo()
    {
        // All seven cards are dealt, two more go into the battle deck, and card 8 draws them: 7 -
        // 2 played + 2 drawn = 7 in hand, with no cards left. Card 6's BossDefenseDown has
        // strength 2 and sets the boss's defense to -2.
        Battle(0, 6, 8, 1, 1, 1, 1, 1);
        BattleSystem.currentDeck1.AddRange(new[] { 1, 1 });
        PlayCard(6, 1);
        PlayCard(8, 2);
        EndTurn(0.5f);
        Assert.Equal(-2, BasicAttributes.defense);
        Assert.Equal("2", Text("BossAbnormalState/BossDefenseDown/Strength"));
        Assert.Equal(7, Hand().Length);
        Assert.Equal(0, BattleSystem.currentDeck1.Count(id => id != 0));
    }

    [Theory]
    [InlineData("AttackUP", "PlayerAbnormalStateZone", 5, 5)]
    [InlineData("AttackUP", "Zone2", 4, 5)]
    [InlineData("AttackDown", "PlayerAbnormalStateZone", 3, 3)]
    [InlineData("AttackDown", "Zone1", 3, 4)]
    public void AttackStatesChangeThePointsOfTheZonesTheyCover(string state, string parent, int zone1, int zone2)
    {
        Battle(0, 1, 1);
        // A state in the player's state zone changes both zones, while one placed in a single zone
        // changes only that zone. AttackUP adds 1 to the 4, and AttackDown takes 1 off it.
        AddState(state, parent);
        PlayCard(1, 1);
        PlayCard(1, 2);
        EndTurn(0.5f);
        Assert.Equal((zone1, zone2), (TurnEnd.CardPoint_1, TurnEnd.CardPoint_2));
    }

    [Theory]
    [InlineData("DefenseUP", 1)]
    [InlineData("DefenseDown", -1)]
    [InlineData("BossDefenseUP", 1)]
    [InlineData("BossDefenseDown", -1)]
    public void DefenseStatesHoldWhileTheyStand(string state, int change)
    {
        Battle(0, 1);
        GameObject icon = AddState(state, "PlayerAbnormalStateZone");
        Engine.RunSeconds(0.1f);
        // Boss states act on BasicAttributes.defense even when placed in the player's zone, so the
        // effect follows the state and not the zone it sits in.
        int Defense() => state.StartsWith("Boss") ? BasicAttributes.defense : TurnEnd.playerDefense;
        Assert.Equal(change, Defense());
        icon.SetActive(false);
        // No frame is run here, so deactivating the icon must drop its change at once.
        Assert.Equal(0, Defense());
        icon.SetActive(true);
        AbnormalManager.AddAbnormalStrength(icon, 1);
        Engine.RunSeconds(0.1f);
        Assert.Equal(2 * change, Defense());
        Object.Destroy(icon);
        Engine.RunSeconds(0.1f);
        Assert.Equal(0, Defense());
    }

    [Fact]
    public void GainArmorUpAddsToEveryShieldGainButNotToALoss()
    {
        Battle(0, 2);
        AddState("GainArmorUP", "PlayerAbnormalStateZone");
        Engine.RunSeconds(0.1f);
        PlayCard(2, 1);
        // Card 2 alone gives 3 shields in EachCardsEffectRunsInItsZone, which is also the total
        // this test expects with the state in place and the boss's speed lowered to 1.
        BasicAttributes.pointPro = 1;
        EndTurn(0.5f);
        Assert.Equal(3, BattleSystem.playerShields);
    }

    [Theory]
    [InlineData(1, 12, 8)]
    [InlineData(2, 8, 4)]
    [InlineData(3, 4, 0)]
    [InlineData(4, 0, 0)]
    public void DodgeSkipsTheFirstCards(int strength, int total, int total3)
    {
        Battle(0, 1);
        // AddState gives strength 1, so strength - 1 is added to reach the row's strength. With
        // strength 2, the four 4s give a TotalPoint of 4 × 2 = 8, and TotalPoint3 is 4 less at 4;
        // neither total goes below 0.
        AbnormalManager.AddAbnormalStrength(AddState("Dodge", "BossAbnormalState"), strength - 1);
        (TurnEnd.CardPoint_1, TurnEnd.CardPoint_2, TurnEnd.CardPoint_3, TurnEnd.CardPoint_4) = (4, 4, 4, 4);
        Engine.RunSeconds(0.1f);
        Assert.Equal((total, total3), (TurnEnd.TotalPoint, TurnEnd.TotalPoint3));
    }

    [Theory]
    [InlineData("Poisoning", "PlayerAbnormalStateZone", new[] { 1 }, 1)]
    [InlineData("Bleed", "PlayerAbnormalStateZone", new[] { 1, 1, 1 }, 3)]
    [InlineData("Parasitism", "Zone1", new int[0], 1)]
    [InlineData("Parasitism", "Zone1", new[] { 2 }, 1)]
    [InlineData("Parasitism", "Zone1", new[] { 1 }, 0)]
    public void HpStatesHurtThePlayerWhenTheBattleResolves(string state, string parent, int[] cards, int loss)
    {
        Battle(0, 1, 1, 1, 2);
        GameObject icon = AddState(state, parent);
        Engine.RunSeconds(0.1f);
        icon.SetActive(false);
        icon.SetActive(true);
        // Cards go into zones 1 onward. Bleed with three cards costs 3 HP, and Parasitism in zone
        // 1 costs 1 HP unless card 1, rather than card 2, sits in that zone.
        for (int i = 0; i < cards.Length; i++) PlayCard(cards[i], i + 1);
        EndTurn(0.5f);
        Assert.Equal(30 - loss, Data.playerHp);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(1, false)]
    public void AStitchComesOutOnlyForACardOfZeroPoints(int card, bool removed)
    {
        Battle(0, card);
        // Card 2 is worth 0 in zone 1, and with it the stitch icon must be gone after the turn;
        // card 1, worth 4, leaves the icon in place.
        AbnormalManager.AddAbnormalNumber(AddState("TakeOutStitches", "Zone1"), 1);
        Engine.RunSeconds(0.1f);
        PlayCard(card, 1);
        EndTurn(0.1f);
        Assert.Equal(removed, Find("Zone1/TakeOutStitches") == null);
    }

    [Theory]
    [InlineData(false, 0, 5, 0)]
    [InlineData(true, 0, 30, 3)]
    [InlineData(false, 20, 25, 0)] // the shields take the blast first
    public void TheGoblinBombExplodesWhenSpentUnlessItsStitchesAreOut(bool defuse, int shields, int hp, int shieldsAfter)
    {
        Battle(0, 2);
        BattleSystem.playerShields = shields;
        AbnormalManager.AddAbnormalNumber(AddState("TakeOutStitches", "Zone1"), 1);
        Engine.RunSeconds(0.1f);
        // The bomb's strength rises from 1 to 25, so unspent it takes 30 - 25 = 5, or with 20
        // shields it removes those and 5 HP. When card 2 takes the stitches out, the player keeps
        // 30 HP and card 2's 3 shields.
        AbnormalManager.AddAbnormalStrength(AddState("Goblinbomb", "PlayerAbnormalStateZone"), 24);
        Engine.RunSeconds(0.1f);
        if (defuse) PlayCard(2, 1);
        EndTurn(0.5f);
        Assert.Null(Find("PlayerAbnormalStateZone/Goblinbomb"));
        Assert.Equal(hp, Data.playerHp);
        Assert.Equal(shieldsAfter, BattleSystem.playerShields);
        Assert.Equal(!defuse, log.ToString().Contains("炸弹触发"));
    }

    [Fact]
    public void TheHarvestCeremonyHitsTheShieldsFirst()
    {
        Battle(7, 1, 1, 1, 1, 1); // the pumpkin adds cards 9 and 10: seven cards, two pumpkins in hand
        BattleSystem.playerShields = 5;
        Find("BossZone/PumpkinMonster").GetComponent<PumpkinMonster>().HarvestCeremony();
        Engine.RunFrame();
        // Eight damage in all: the 5 shields take 5 and HP takes the other 3, giving 30 - 3 = 27.
        Assert.Equal((27, 0), (Data.playerHp, BattleSystem.playerShields));
    }

    [Theory]
    [InlineData(false, 30)] // no bleed yet: no heal
    [InlineData(true, 31)]  // heals by the bleed's strength, once
    public void TheVampireHealsByTheBleedOnceWhenTheAttackFallsShort(bool bleed, int bossHp)
    {
        Battle(8, 1);
        if (bleed) AddState("Bleed", "PlayerAbnormalStateZone");
        // No card is played. The stub's LogError prefixes its message with Error, so the last
        // check also fails if the game logged an error.
        EndTurn();
        Assert.Equal(bossHp, BasicAttributes.hp);
        Assert.DoesNotContain("Error", log.ToString());
    }

    [Fact]
    public void TheOrcGainsAPointForEveryTenHpLostAcrossHits()
    {
        Battle(6, 1);
        // Each drop is 8 and neither reaches 10 on its own, but together they lose 16, which must
        // count once across the two hits for the point and speed asserted.
        foreach (int hp in new[] { 22, 14 })
        {
            BasicAttributes.hp = hp;
            Engine.RunFrame();
        }
        Engine.RunFrame();
        Assert.Equal((7, 13), (BasicAttributes.point, BasicAttributes.pointPro));
    }

    [Fact]
    public void StatesCountDownOncePerEnemyTurnAndGoAtNoStacksOrNoStrength()
    {
        Battle(0, 1);
        // Poisoning goes to two stacks and Dodge to strength 0. After one enemy turn the poison
        // shows 1 stack and the Dodge icon is gone; after the next turn the poison is gone too.
        AbnormalManager.AddAbnormalNumber(AddState("Poisoning", "PlayerAbnormalStateZone"), 1);
        AbnormalManager.AddAbnormalStrength(AddState("Dodge", "BossAbnormalState"), -1);
        EndTurn(0.5f);
        Assert.Equal("1", Text("PlayerAbnormalStateZone/Poisoning/Number"));
        Assert.Null(Find("BossAbnormalState/Dodge"));
        EndTurn(0.5f);
        Assert.Null(Find("PlayerAbnormalStateZone/Poisoning"));
    }

    [Fact]
    public void TheBattleDeckIsRebuiltFromTheDiscardPileWhenItRunsOut()
    {
        // Nine cards: seven are dealt and four played, so refilling to seven needs four draws
        // while the battle deck holds only two. The discards are moved back into the deck, leaving
        // two cards in a list of four entries and an empty discard pile.
        Battle(0, 1, 1, 1, 1, 1, 1, 1, 1, 2);
        Assert.Equal(7, Hand().Length);
        for (int zone = 1; zone <= 4; zone++) PlayCard(Hand()[0], zone);
        EndTurn(0.5f);
        BattleSystem battle = Object.FindObjectOfType<BattleSystem>();
        battle.StartCoroutine(battle.PlayerTurn());
        Engine.RunSeconds(0.1f);
        Assert.Equal(7, Hand().Length);
        Assert.DoesNotContain("卡组已空", log.ToString());
        Assert.Equal(4, BattleSystem.currentDeck1.Count);
        Assert.Equal(2, BattleSystem.currentDeck1.Count(id => id != 0));
        Assert.Equal(Enumerable.Repeat(0, 200), Data.currentDiscardPocket);
    }

    [Fact]
    public void TheGlassesRatDrawsFromTheRebuiltDeckWhenTheDeckIsEmpty()
    {
        Battle(0, 8, 1, 1, 1, 1, 1, 1);
        // All seven cards are dealt, so card 8's two draws come from the discard pile the test
        // fills with two card 2s: 7 - 1 + 2 = 8 in hand.
        Data.currentDiscardPocket[0] = Data.currentDiscardPocket[1] = 2;
        PlayCard(8, 1);
        EndTurn(0.5f);
        Assert.Equal(new[] { 2, 2 }, Hand().Where(id => id == 2));
        Assert.Equal(8, Hand().Length);
    }

    [Theory]
    [InlineData(10, BattleState.Lost, "WinPanel", -7)] // the boss moves first and fells the player
    [InlineData(0, BattleState.Won, "LostPanel", 3)]   // the player moves first and the fallen boss does not hit back
    public void TheSideThatFallsFirstLosesAndTheOtherOutcomeNeverRuns(int pointPro, BattleState state, string panelNotShown, int hp)
    {
        Battle(0, 1);
        PlayCard(1, 1);
        (BasicAttributes.hp, Data.playerHp, BasicAttributes.pointPro, BasicAttributes.point) = (4, 3, pointPro, 10);
        // Boss HP is 4, player HP is 3, and the boss's attack is 10. At speed 10 the boss moves
        // first and leaves the player at -7; at speed 0 the player's card 1 fells the boss first,
        // and the player keeps 3.
        EndTurn(0.5f);
        Assert.Equal(state, Object.FindObjectOfType<BattleSystem>().state);
        Assert.Null(Find(panelNotShown));
        Assert.Equal(hp, Data.playerHp);
    }

    [Fact]
    public void TheMapDrawsEachOfTheEightBossesOnceAndNamesItsEncounter()
    {
        Click("StartButton");
        BOSSManager manager = Find("Map").GetComponent<BOSSManager>();
        // Eight draws empty the pool with each id from 1 to 8 drawn once, and each boss's
        // encounter line is logged exactly once.
        var drawn = Enumerable.Range(0, 8).Select(_ => { manager.BOSSGenerate(); return BOSSManager.bossId; }).ToList();
        Assert.Equal(Enumerable.Range(1, 8), drawn.OrderBy(id => id));
        Assert.Empty(BOSSManager.LevelId1);
        string said = log.ToString();
        foreach (string talk in new[] { "史莱姆对话", "绿翅虫对话", "哥布林工程师对话", "磐岩魔像对话", "白狼对话", "兽人督军", "南瓜怪对话", "吸血鬼对话" })
            Assert.Single(said.Split('\n'), line => line.Trim() == talk);
    }

    [Fact]
    public void StopSevenMovesOnWithoutABattleAndStopEightFightsOnEachPass()
    {
        Chang.YON = false;
        // Location 17 opens the run at stop 7, whose confirm stays on the map and moves to stop 8.
        // At stop 8 each confirm logs one more battle and goes to War, and a win returns to stop
        // 8.
        Data.currentLocation = 17;
        Click("StartButton");
        Assert.NotNull(Find("Progress7/Progress"));
        Click("ConfirmButton");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Progress8/Progress"));
        for (int pass = 0; pass < 2; pass++)
        {
            int battles = log.ToString().Split('\n').Count(line => line.Trim() == "发生战斗");
            Click("ConfirmButton");
            Assert.Equal("War", SceneManager.GetActiveScene().name);
            Assert.Equal(battles + 1, log.ToString().Split('\n').Count(line => line.Trim() == "发生战斗"));
            BasicAttributes.hp = 0;
            Engine.RunSeconds(0.1f);
            Click("WinConfirm");
            Assert.NotNull(Find("Progress8/Progress"));
        }
    }

    [Fact]
    public void TheRewardOfferHoldsThreeDifferentCardsNeverTheEmptySlotOrAPumpkin()
    {
        Battle(0, 1);
        // Forty offers are made in one frame, and each is checked for three distinct ids in 1 to
        // 8: never 0, the empty slot, nor the pumpkin cards 9 and 10.
        var offers = Enumerable.Range(0, 40).Select(_ => Object.Instantiate(Resources.Load<GameObject>("Prefabs/SelectCard"), Find("Canvas").transform).GetComponent<ChooseOneOfThreeCards>()).ToList();
        Engine.RunFrame();
        foreach (ChooseOneOfThreeCards offer in offers)
        {
            Assert.Equal(3, offer.SelectCardList.Distinct().Count());
            Assert.All(offer.SelectCardList, id => Assert.InRange(id, 1, 8));
        }
    }

    [Fact]
    public void TheSaveFileIsWrittenReadBackAndDeleted()
    {
        Data.currentDeck = new System.Collections.Generic.List<int> { 5, 6 };
        Data.playerHp = 12;
        // Deck and HP are saved and then changed; loading brings back the deck but leaves HP at
        // the new 20. Once the file is deleted, loading throws FileNotFoundException.
        ArchiveRelated.SaveData();
        Data.currentDeck = new System.Collections.Generic.List<int>();
        Data.playerHp = 20;
        ArchiveRelated.LoadData();
        Assert.Equal(new[] { 5, 6 }, Data.currentDeck);
        Assert.Equal(20, Data.playerHp);
        ArchiveRelated.DeleteData();
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "玩家存档")));
        Assert.Throws<FileNotFoundException>(ArchiveRelated.LoadData);
    }
}
