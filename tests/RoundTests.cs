using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void ThreeRoundsEndWithTheFinalWinnerAndTheMenu()
    {
        Run("click play", "wait 1");
        Assert.Equal("Round 1 / 3", Level.roundsText.text);
        Assert.Equal("Time: 9", Level.timerText.text);
        Run("wait 20.5");
        Assert.Equal("Round 1 winner is Team 1", Level.WhichPlayerWin.text);
        Run("wait 43.5");
        Assert.Equal("Round 3 / 3", Level.roundsText.text);
        Assert.True(Level.WhichPlayerWin.gameObject.activeSelf);
        Assert.Equal("The final winner is Team 1", Level.WhichPlayerWin.text);
        Run("wait 7");
        Assert.Equal("MenuScene", Scenes.current);
        Assert.NotNull(GameObject.Find("MenuButton"));
    }
}
