/*
 * Plays the game from the start menu, the route map and the battle through the input helpers of
 * Play (clicks, drags and hovers). Each test then checks what is shown, such as the scene, the
 * objects found, texts, scales and fills, along with the static state kept in Data,
 * BasicAttributes, BattleSystem, TurnEnd and BOSSManager. Tests that reach the map click
 * StartButton and then CloseDeckDialog; ConfirmButton then leads on to the War scene. Battles are
 * decided by writing BasicAttributes.hp or Data.playerHp directly and then letting Engine run long
 * enough for the game to react.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One short test per job of the game, played through the player's input.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Indexed by BOSSManager.bossId, so slot 0 stays empty: drawn ids run from 1 to 8, as the
    /// losing test asserts of LevelId1.
    /// </summary>
    static readonly string[] BossNames = { "", "史莱姆", "绿翅虫", "哥布林工程师", "磐岩魔像", "白狼", "兽人督军", "南瓜怪", "吸血鬼" };

    [Fact]
    public void StartARunShowsTheStartingDeckAndItsCloseButtonHidesIt()
    {
        Click("StartButton");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        // Card names are read in child order, so the assertion checks both which twelve cards are
        // dealt and the order they come in.
        var names = Children("ConfirmInitialDeck/Card").Select(t => t.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(new[] { "附魔小刀", "附魔小刀", "附魔小刀", "附魔小刀", "附魔小刀", "古圣盾", "古圣盾", "古圣盾", "古圣盾", "小恶魔", "青鬼头", "全知之书" }, names);
        Assert.Equal("4", Text("ConfirmInitialDeck/Card/Card Variant/Point"));
        Assert.Equal("造成4点伤害", Text("ConfirmInitialDeck/Card/Card Variant/Effect"));

        Click("CloseDeckDialog");
        Assert.Null(Find("ConfirmInitialDeck"));
    }

    [Fact]
    public void QuitEndsThePlayer()
    {
        Click("ExitButton");
        // The stub's Application.Quit only sets Engine.QuitRequested, so the flag shows that the
        // button called it.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheRouteDrawsABossAtEachStopAndMovesOnAfterTheBattle()
    {
        Click("StartButton");
        Click("CloseDeckDialog");
        // Kept so the next stop can be shown to draw a different boss.
        int first = BOSSManager.bossId;
        Assert.NotNull(Find("Progress1/Progress"));
        Assert.NotNull(Find("EventPanel"));
        // The stub's Resources.Load names every sprite after its load path, so the sprite's name
        // shows which boss picture the map requested.
        Assert.Equal("Boss/" + BossNames[first], Find("firstLocation").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Contains(BossNames[first], log.ToString());

        Click("ConfirmButton");
        Assert.Equal("War", SceneManager.GetActiveScene().name);
        // Setting the boss to 0 HP and running one second of play wins the battle; WinConfirm then
        // leads back to the map.
        BasicAttributes.hp = 0;
        Engine.RunSeconds(1);
        Click("WinConfirm");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Progress2/Progress"));
        Assert.NotEqual(first, BOSSManager.bossId);
        Assert.Equal("Boss/" + BossNames[BOSSManager.bossId], Find("firstLocation").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TheBattleStartsWithTheDrawnBossAndSevenCards()
    {
        ToBattle();
        GameObject boss = Find("BossZone").transform.GetChild(0).gameObject;
        Assert.Equal(new[] { "", "Slime", "GreenWingedBug", "GoblinEngineer", "RockyStatue", "WhiteWolf", "OrcCommander", "PumpkinMonster", "Vampire" }[BOSSManager.bossId], boss.name);
        Assert.Equal("生命值:30", Text("BossZone/" + boss.name + "/HP"));
        Assert.Equal(BasicAttributes.pointPro.ToString(), Text("BossZone/" + boss.name + "/Speed"));
        Assert.Equal(BasicAttributes.point.ToString(), Text("BossZone/" + boss.name + "/Point"));
        Assert.Equal(7, Hand().Length);
        Assert.Equal("生命:30", Text("PlayerHP"));
        Assert.Equal("护甲:0", Text("PlayerShields"));
        Assert.Equal("Boss护甲:0", Text("BossShields"));
    }

    [Fact]
    public void ACardStaysInAnEmptyZoneAndGoesBackFromATakenOneOrElsewhere()
    {
        ToBattle();
        Drag("Hand area/Card Variant", "MyCombatZone1");
        Assert.Single(Children("MyCombatZone1"));
        Assert.Equal(6, Hand().Length);
        // A second card dropped on the taken zone, and then one dropped on the boss, both go back
        // to the hand, so the counts do not change.
        Drag("Hand area/Card Variant", "MyCombatZone1");
        Drag("Hand area/Card Variant", "BossZone");
        Assert.Single(Children("MyCombatZone1"));
        Assert.Equal(6, Hand().Length);

        GameObject card = Find("Hand area/Card Variant");
        // Hovering scales a hand card from 2 to 2.5 and shows its Information child; leaving
        // undoes both.
        Hover("Hand area/Card Variant");
        Assert.Equal(2.5f, card.transform.localScale.x);
        Assert.True(card.transform.Find("Information").gameObject.activeSelf);
        Leave("Hand area/Card Variant");
        Assert.Equal(2f, card.transform.localScale.x);
        Assert.False(card.transform.Find("Information").gameObject.activeSelf);
    }

    [Fact]
    public void EndingTheTurnResolvesTheCardsAndDiscardsThem()
    {
        // Card 3 in zone 1 is worth 8 and card 2 gives 3 shields, the values
        // EachCardsEffectRunsInItsZone expects. So the boss ends at 30 - 8 = 22, and the boss's
        // hit of 5 takes the 3 shields plus 2 HP, leaving 28.
        Battle(0, 3, 2, 1);
        BasicAttributes.point = BasicAttributes.pointPro = 5;
        PlayCard(3, 1);
        PlayCard(2, 2);
        EndTurn(0.5f);
        Assert.Contains("再次结算这张卡的攻击力", log.ToString());
        Assert.Equal(22, BasicAttributes.hp);
        Assert.Equal(0, BattleSystem.playerShields);
        Assert.Equal("生命:28", Text("PlayerHP"));
        Assert.Equal("Boss护甲:0", Text("BossShields"));
        // The discard pile is a fixed run of slots with 0 meaning empty (it resets to 200 zeros).
        // Only the filled slots are compared, and they hold the played cards in zone order.
        Assert.Equal(new[] { 3, 2 }, Data.currentDiscardPocket.Where(id => id != 0));
        Assert.Empty(Children("MyCombatZone1"));
        Assert.Equal(BattleState.EnemyTurn, Object.FindObjectOfType<BattleSystem>().state);
    }

    [Fact]
    public void TheBossUsesItsSkillThenTheHandRefills()
    {
        ToBattle();
        var skillName = Find("BossZone").transform.GetChild(0).Find("EffectBox").Find("SkillName").GetComponent<TMPro.TextMeshProUGUI>();
        string skill = skillName.text;
        Drag("Hand area/Card Variant", "MyCombatZone1");
        Click("TurnEndButton");
        Assert.Contains("敌方回合结束", log.ToString());
        Assert.NotEqual(skill, skillName.text);
        Assert.Equal(BattleState.PlayerTurn, Object.FindObjectOfType<BattleSystem>().state);
        Assert.Equal(7, Hand().Length);
    }

    [Fact]
    public void AStatusShowsItsStrengthAndTicksDownOncePerEnemyTurn()
    {
        // AttackUP from card 7 in zone 1 lifts card 1 in zone 2 from 4 to 5, and card 7 also
        // raises the player's defense by 1.
        Battle(0, 7, 1, 1, 1);
        PlayCard(7, 1);
        PlayCard(1, 2);
        EndTurn(0.5f);
        Assert.Equal(1, TurnEnd.playerDefense);
        Assert.Equal(5, TurnEnd.CardPoint_2);
        Assert.Equal("1", Text("PlayerAbnormalStateZone/AttackUP/Strength"));
        Assert.Equal("1", Text("PlayerAbnormalStateZone/AttackUP/Number"));
        // The next enemy turn spends the state's single stack, so its icon goes and the defense it
        // gave returns to 0.
        EndTurn(0.5f);
        Assert.Null(Find("PlayerAbnormalStateZone/AttackUP"));
        Assert.Equal(0, TurnEnd.playerDefense);
    }

    [Fact]
    public void WinningOffersThreeCardsAndThePickJoinsTheDeck()
    {
        ToBattle();
        BasicAttributes.hp = 0;
        Engine.RunSeconds(1);
        Assert.NotNull(Find("WinPanel"));
        Click("SelectCard");
        int[] offer = Children("SelectCardAlignment").Select(t => t.GetComponent<ThisCard>().id).ToArray();
        Assert.Equal(3, offer.Length);
        // Never 0, the empty slot, and never 9 or above, the pumpkin cards.
        Assert.DoesNotContain(offer, id => id == 0 || id >= 9);
        int deckSize = Data.currentDeck.Count;
        // The path finds the first offered card, which is why offer[0] must be the id appended to
        // the deck.
        Click("SelectCardAlignment/Card Variant");
        Assert.Null(Find("SelectCardPanel"));
        Assert.Equal(deckSize + 1, Data.currentDeck.Count);
        Assert.Equal(offer[0], Data.currentDeck.Last());
        Click("WinConfirm");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LosingReturnsToTheStartMenuWithTheRunReset()
    {
        ToBattle();
        Data.playerHp = 0;
        Engine.RunSeconds(0.1f);
        // Set after the loss so that the reset on LostReturn can be seen to bring it back to 11.
        Data.currentLocation = 14;
        Assert.NotNull(Find("LostPanel"));
        Engine.Click(Find("LostReturn"));
        Engine.RunFrame();
        Assert.Equal(30, Data.playerHp);
        Assert.Equal(11, Data.currentLocation);
        Assert.Equal(Enumerable.Repeat(0, 200), Data.currentDiscardPocket);
        Engine.RunSeconds(1);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        // Back at the start menu the deck is the starting one, whose counts match the twelve names
        // of the first test. A new run then refills the boss pool with ids 1 to 8.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 4, 7 }, Data.currentDeck);
        Click("StartButton");
        Assert.NotNull(Find("ConfirmInitialDeck"));
        Assert.Equal(Enumerable.Range(1, 8), BOSSManager.LevelId1);
    }

    [Fact]
    public void TheCardViewersShowUndraggableCardsAndClose()
    {
        Click("StartButton");
        Click("CloseDeckDialog");
        Click("DeckButton");
        Assert.Equal(12, Children("DeckPanelCard").Length);
        Click("DeckClose");
        Assert.Null(Find("DeckPanel"));

        Click("ConfirmButton");
        Drag("Hand area/Card Variant", "MyCombatZone1");
        EndTurn(0.5f);
        // Counted after one turn, when the played cards have left the battle deck for the discard
        // pile; zeros are empty slots and are skipped.
        int left = BattleSystem.currentDeck1.Count(id => id != 0), discarded = Data.currentDiscardPocket.Count(id => id != 0);
        // Each viewer must show its card count and a cover, must refuse a drag into MyCombatZone2,
        // and on closing must remove both its cards and the cover.
        foreach (var (button, cards, close, count) in new[] { ("AllCardButton", "AllCardPanelCard", "AllCardClose", 12), ("BattleDeckButton", "BattleDeckPanelCard", "BattleDeckClose", left), ("DiscardButton", "DiscardPocketPanelCard", "DiscardClose", discarded) })
        {
            Click(button);
            Assert.Equal(count, Children(cards).Length);
            Assert.NotNull(Find("C/Cover"));
            Drag(cards + "/Card Variant", "MyCombatZone2");
            Assert.Empty(Children("MyCombatZone2"));
            Click(close);
            Assert.Null(Find(cards));
            Assert.Null(Find("C/Cover"));
        }
    }

    [Fact]
    public void TheSettingsReturnButtonSavesTheRunAndGoesToTheStartMenu()
    {
        Click("StartButton");
        Click("CloseDeckDialog");
        Click("SetUpButton");
        Assert.NotNull(Find("SetUpPanel"));
        Click("SetUpClose");
        Assert.Null(Find("SetUpPanel"));
        Click("SetUpButton");
        // Added just before Return, so the file proves that Return saves the deck as it stands;
        // starting again then loads it back.
        Data.currentDeck.Add(5);
        Click("ReturnButton");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        string file = System.IO.Path.Combine(Application.persistentDataPath, "玩家存档");
        Assert.Contains("\"currentDeck\":[1,1,1,1,1,2,2,2,2,3,4,7,5]", System.IO.File.ReadAllText(file));
        Assert.Contains("Loaded Deck: 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 4, 7, 5", log.ToString());
        Click("StartButton");
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 4, 7, 5 }, Data.currentDeck);
        ArchiveRelated.DeleteData();
        Assert.False(System.IO.File.Exists(file));
    }

    [Fact]
    public void HoveringTheBossOrAStatusShowsItsDetails()
    {
        ToBattle();
        string boss = "BossZone/" + Find("BossZone").transform.GetChild(0).name;
        Hover(boss);
        Assert.NotEqual("", Text(boss + "/EffectBox/SkillName"));
        Leave(boss);
        Assert.Null(Find(boss + "/EffectBox"));

        AddState("Poisoning", "PlayerAbnormalStateZone");
        Engine.RunSeconds(0.1f);
        Hover("PlayerAbnormalStateZone/Poisoning");
        Assert.Equal("强度：1 层数：1 效果：中毒", Text("PlayerAbnormalStateZone/Poisoning/Information/Text"));
        Leave("PlayerAbnormalStateZone/Poisoning");
        Assert.Null(Find("PlayerAbnormalStateZone/Poisoning/Information"));

        // At 15 of 30 HP the HP2 bar drops at once to half, while HP3 trails above it and catches
        // up within three seconds.
        BasicAttributes.hp = 15;
        Engine.RunSeconds(0.1f);
        Assert.Equal(0.5f, Find(boss + "/HP2").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.True(Find(boss + "/HP3").GetComponent<UnityEngine.UI.Image>().fillAmount > 0.5f);
        Engine.RunSeconds(3);
        Assert.Equal(0.5f, Find(boss + "/HP3").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }
}
