using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player afresh for each test: the real scenes and prefabs, statics reset, saves in a
/// temporary folder. Input goes through the player's own pointer events.
/// </summary>
public abstract class Play
{
    static bool registered;
    /// <summary>What the game printed since the test began.</summary>
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
        Engine.Reset();
        BOSSManager.LevelId1.Clear();
        BOSSManager.One = false;
        BOSSManager.bossId = 0;
        Chang.YON = true;
        Confirm.YON = false;
        EventSQL.YON = false;
        Forward.isPaused = false;
        BattleSystem.playerShields = 0;
        BattleSystem.Shields = 0;
        BasicAttributes.defense = 0;
        BasicAttributes.enemyTurnBegin = true;
        TurnEnd.playerDefense = 0;
        TurnEnd._EnemyTurnEnd = false;
        TurnEnd.NumberOfConsecutiveHits = 1;
        BasicAttributes.hp = 30;
        BasicAttributes.point = BasicAttributes.pointPro = 0;
        if (!registered) Layout.Register();
        registered = true;
        Engine.LoadScene("Start");
    }

    protected static GameObject Find(string path) => Program.Resolve(path);

    protected static void Click(string path)
    {
        Engine.Click(Find(path));
        Engine.RunSeconds(2);
    }

    protected static void Drag(string card, string target)
    {
        Engine.Drag(Find(card), Find(target));
        Engine.RunSeconds(2);
    }

    protected static void Hover(string path)
    {
        Engine.Enter(Find(path));
        Engine.RunSeconds(0.1f);
    }

    protected static void Leave(string path)
    {
        Engine.Exit(Find(path));
        Engine.RunSeconds(0.1f);
    }

    protected static string Text(string path) => Find(path).GetComponent<TMPro.TextMeshProUGUI>().text;

    protected static GameData Data => DataManager.Instance.gameData;

    protected static Transform[] Children(string path) => Find(path).transform.Cast<Transform>().ToArray();

    protected static int[] Hand() => Children("Hand area").Select(t => t.GetComponent<ThisCard>().id).ToArray();

    /// <summary>Drags the first hand card of that id into combat zone n.</summary>
    protected static void PlayCard(int id, int zone)
    {
        GameObject card = Children("Hand area").First(t => t.GetComponent<ThisCard>().id == id).gameObject;
        Engine.Drag(card, Find("MyCombatZone" + zone));
        Engine.RunSeconds(0.1f);
    }

    /// <summary>
    /// From the start menu straight into a battle against boss n (0: none, so the boss's values are
    /// the test's), with the given starting deck, as the map's encounter loads it.
    /// </summary>
    protected static void Battle(int bossId, params int[] deck)
    {
        Chang.initialDeck.Clear();
        Chang.initialDeck.AddRange(deck);
        BOSSManager.bossId = bossId;
        EventSQL.War();
        Engine.RunSeconds(0.5f);
    }

    /// <summary>Ends the turn; the boss, if any, acts within the next two seconds.</summary>
    protected static void EndTurn(float seconds = 2)
    {
        Engine.Click(Find("TurnEndButton"));
        Engine.RunSeconds(seconds);
    }

    protected static GameObject AddState(string state, string parent)
    {
        GameObject icon = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/AbnormalState/" + state), Find(parent).transform);
        icon.name = state;
        return icon;
    }

    /// <summary>From the start menu to the first battle's hand.</summary>
    protected static void ToBattle()
    {
        Click("StartButton");
        Click("CloseDeckDialog");
        Click("ConfirmButton");
    }
}
