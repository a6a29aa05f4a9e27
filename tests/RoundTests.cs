/*
 * Drives whole rounds with scripted click, drag, player and wait commands. Each test reads the
 * results from the shared Level object once enough simulated time has passed for a phase to
 * finish.
 */
using System.Linq;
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
        // After 21.5 seconds the first round has ended with Team 1 ahead.
        Run("wait 20.5");
        Assert.Equal("Round 1 winner is Team 1", Level.WhichPlayerWin.text);
        Run("wait 35");
        Vector3 eye = Level.TargetBullsEye.transform.position;
        // A team 2 piece on the bullseye wins the last round and the match for Team 2.
        Piece(0, 2, eye.x, eye.y);
        Run("wait 8.5");
        Assert.Equal("Round 3 / 3", Level.roundsText.text);
        Assert.True(Level.WhichPlayerWin.gameObject.activeSelf);
        Assert.Equal("The final winner is Team 2", Level.WhichPlayerWin.text);
        Run("wait 7");
        Assert.Equal("MenuScene", Scenes.current);
        Assert.NotNull(GameObject.Find("MenuButton"));
    }

    [Fact]
    public void ActionPhaseScoresLaunchedRabbitsClearsThemAndRespawnsThePads()
    {
        Play();
        Run("click select 0", "drag 540 700 540 500", "wait 0.5", "player 2", "click select 0", "drag 540 700 540 500", "wait 0.5");
        GameObject[] launched = Level.playergameobjects.ToArray();
        Assert.Equal(new[] { 1, 2 }, launched.Select(go => go.GetComponent<Character>().team));
        Vector3 eye = Level.TargetBullsEye.transform.position;
        // Team 1 ends 3 units from the bullseye and team 2 ends 2 units away, so team 2 gets 3
        // points and team 1 gets 2.
        Move(launched[0].transform, eye.x, eye.y + 3);
        Move(launched[1].transform, eye.x + 2, eye.y);
        foreach (GameObject go in launched)
        {
            // Zeroing velocity keeps the rabbits at those distances until scoring.
            go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        Run("click select 1");
        // The turtle is kept so the test can check that it is cleared too.
        GameObject turtle = Host.Local<CharacterSwitchButton>().currentCharacter;
        Run("wait 9");
        Assert.Equal(2, Level.team1point);
        Assert.Equal(3, Level.team2point);
        Assert.Contains("Team 1 3.0  2\nTeam 2 2.0  3\nTeam 3 0.0  0", Level.ScoreBoard.text);
        Assert.All(launched, go => Assert.True(go == null));
        Assert.Empty(Level.playergameobjects);
        Assert.True(turtle == null);
        // After clearing, only two Character objects remain, and the switch button's energy cost
        // is back at 100.
        Assert.Equal(2, Object.FindObjectsOfType<Character>().Length);
        Assert.Same(Host.Local<CharacterSwitchButton>().currentCharacter, Host.Local<CharacterControl>().selectedcharacter);
        Assert.Equal(100f, Host.Local<CharacterSwitchButton>().energyCost);
    }

    [Fact]
    public void RankingTakesEachTeamsNearestRabbitAndIgnoresOtherPieces()
    {
        Play();
        Vector3 eye = Level.TargetBullsEye.transform.position;
        Character[] pieces =
        {
            Piece(0, 3, eye.x - 1, eye.y),
            Piece(0, 1, eye.x, eye.y - 2),
            Piece(0, 1, eye.x, eye.y - 6),
            Piece(0, 4, eye.x - 3, eye.y - 0.5f),
            Piece(0, 2, eye.x + 4, eye.y),
            Piece(2, 5, eye.x + 0.5f, eye.y),
        };
        // Adding the pieces to playergameobjects puts them in the ranking.
        Level.playergameobjects.AddRange(pieces.Select(p => p.gameObject));
        Run("wait 10");
        // Team 3 is nearest at 1 unit and gets 3 points. Team 1's nearer rabbit is at 2 and gets
        // 2, and team 4 at about 3.04 gets 1. Team 2 at 4 gets 0, and the team 5 piece is not a
        // rabbit and scores 0.
        Assert.Equal(new[] { 2, 0, 3, 1, 0 }, new[] { Level.team1point, Level.team2point, Level.team3point, Level.team4point, Level.team5point });
        Assert.EndsWith("Team 5 0.0  0", Level.ScoreBoard.text);
        Assert.All(pieces, p => Assert.True(p == null));
    }

    [Fact]
    public void TiedPointsGoToTheLowestTeam()
    {
        Play();
        Level.team2point = 4;
        Level.team4point = 4;
        Level.team5point = 1;
        // Teams 2 and 4 tie on 4 points, and the lower team number is named the winner.
        Run("wait 21");
        Assert.Equal("Round 1 winner is Team 2", Level.WhichPlayerWin.text);
    }
}
