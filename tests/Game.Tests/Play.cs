using System;
using System.IO;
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

    protected Play()
    {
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

    /// <summary>From the start menu to the first battle's hand.</summary>
    protected static void ToBattle()
    {
        Click("StartButton");
        Click("CloseDeckDialog");
        Click("ConfirmButton");
    }
}
