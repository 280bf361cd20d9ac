using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test per job of the game, played through the player's input.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartARunShowsTheStartingDeckAndItsCloseButtonHidesIt()
    {
        Click("StartButton");
        Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameObject cards = Find("ConfirmInitialDeck/Card");
        var names = cards.transform.Cast<Transform>().Select(t => t.Find("Name").GetComponent<TMPro.TextMeshProUGUI>().text).ToList();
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
        Assert.True(Engine.QuitRequested);
    }
}
