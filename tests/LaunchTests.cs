/*
 * Tests of joining and launching: each player's team, pad and slot in the `LevelManager`'s lists,
 * choosing pieces with the select buttons, the drag launch with its energy cost, and the cameras.
 * State is read through `Scenes.players`, `Host.Local` and `GameTest`'s `Level`.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void PlayersGetPadAndTeamInJoinOrderAndRegisterTheirRespawn()
    {
        Play();
        for (int i = 0; i < 2; i++)
        {
            // Player i, in join order, gets team i + 1, platform i, and slot i in both `CCList`
            // and `CSB`. Its piece sits on the pad with a cost of 100.
            CharacterControl control = Scenes.players[i].GetComponent<CharacterControl>();
            Assert.Equal(i + 1, control.team);
            Assert.Same(Level.platforms[i], control.launchPad);
            Assert.Same(control, Level.CCList[i]);
            Assert.Same(Scenes.players[i].GetComponent<CharacterSwitchButton>(), Level.CSB[i]);
            Assert.Same(Level.platforms[i], Level.CSB[i].launchPad);
            Assert.Same(Level.CSB[i].currentCharacter, control.selectedcharacter);
            Assert.Equal(Level.platforms[i].position, control.selectedcharacter.transform.position);
            Assert.Equal(100f, Level.CSB[i].energyCost);
        }
        Assert.Equal(2, Object.FindObjectsOfType<Character>().Length);
    }

    [Fact]
    public void SelectReplacesTheUnlaunchedPieceOnThePadButKeepsOneOffIt()
    {
        Play();
        CharacterSwitchButton buttons = Host.Local<CharacterSwitchButton>();
        GameObject before = buttons.currentCharacter;
        Run("click select 3", "wait 0.06");
        // Selecting another piece destroys the unlaunched one on the pad. The hedgehog arrives
        // with full energy and a cost of 200.
        Assert.True(before == null);
        GameObject hedgehog = Host.Local<CharacterControl>().selectedcharacter;
        Character chosen = hedgehog.GetComponent<Character>();
        Assert.IsType<Char_Hedgehog>(chosen);
        Assert.Equal(chosen.MaxEnergy, chosen.CurrentEnergy);
        Assert.Equal(Level.platforms[0].position, hedgehog.transform.position);
        Assert.Equal(200f, buttons.energyCost);
        Move(hedgehog.transform, -3, -7);
        Run("click select 1", "wait 0.02");
        // Once moved off the pad, the hedgehog survives the next select, and the cost stays 200
        // with the turtle chosen.
        Assert.False(hedgehog == null);
        Assert.IsType<Char_Turtle>(buttons.currentCharacter.GetComponent<Character>());
        Assert.Equal(200f, buttons.energyCost);
    }

    [Fact]
    public void DragLaunchesTheChosenPieceAlongThePullBackAndChargesItsCostOffThePad()
    {
        Run("click play", "wait 0.1", "click select 0");
        CharacterControl control = Host.Local<CharacterControl>();
        GameObject piece = control.selectedcharacter;
        Rigidbody2D body = piece.GetComponent<Rigidbody2D>();
        Vector3 pull = Camera.main.ScreenToWorldPoint(new Vector3(540, 700, 0)) - Camera.main.ScreenToWorldPoint(new Vector3(540, 500, 0));
        Run("drag 540 700 540 500");
        Character character = piece.GetComponent<Character>();
        Assert.Equal(0f, body.velocity.x, 3);
        // Launch speed is the pull's world length × `power` × (1 + 0.1 × `moveSpeed`) / `mass`,
        // straight up because the drag is vertical. For example, `moveSpeed` 5 gives 1.5 times the
        // plain pull.
        Assert.Equal(pull.magnitude * control.power * (1 + 0.1f * character.moveSpeed) / body.mass, body.velocity.y, 3);
        Assert.Equal(1, character.team);
        Assert.Equal(1, character.stage);
        Assert.Equal(Color.red, character.BackGroundSpriteRenderer.color);
        Assert.DoesNotContain(piece, Level.playergameobjects);
        // At the moment of launch the bar still reads full and the piece is not yet in
        // `playergameobjects`; both change within 0.5 s.
        Assert.Equal(1f, control.energyBar.size);
        Run("wait 0.5");
        Assert.Contains(piece, Level.playergameobjects);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.InRange(control.energyBar.size, 600f / 700f, 620f / 700f);
    }

    [Fact]
    public void LaunchIsRefusedWhenEnergyOnlyEqualsTheCost()
    {
        Play();
        Run("click select 0");
        CharacterControl control = Host.Local<CharacterControl>();
        // A cost equal to the full energy is refused, so a launch needs more energy than the cost,
        // not just as much.
        Host.Local<CharacterSwitchButton>().energyCost = control.maxEnergy;
        Character piece = control.selectedcharacter.GetComponent<Character>();
        Run("drag 540 700 540 500");
        Assert.True(control.NoEnergyText.activeSelf);
        Assert.Equal(0, piece.stage);
        Assert.Equal(Vector2.zero, piece.thisrigidbody.velocity);
        Run("wait 1.5");
        Assert.False(control.NoEnergyText.activeSelf);
    }

    [Fact]
    public void OnlyTheLocalCameraRendersAndTheButtonsPointTheVirtualCameraAtThePad()
    {
        Play();
        Assert.True(Scenes.players[0].GetComponentInChildren<Camera>().enabled);
        Assert.False(Scenes.players[1].GetComponentInChildren<Camera>().enabled);
        CharacterControl control = Host.Local<CharacterControl>();
        CinemachineVirtualCamera view = control.VirtualCamera;
        // "follow" aims the virtual camera at the pad, and after one step the main camera is level
        // with the pad in x.
        Run("click follow", "wait 0.02");
        Assert.Same(control.launchPad, view.Follow);
        Assert.Equal(control.launchPad.position.x, Camera.main.transform.position.x);
        view.Follow = null;
        Run("click select 0", "drag 540 700 540 500");
        Transform piece = view.Follow;
        Assert.IsType<Char_Rabbit>(piece.GetComponent<Character>());
        Run("click follow");
        Assert.Same(piece, view.Follow);
        // "focus" turns the view back to the pad even while a piece is followed.
        Run("click focus");
        Assert.Same(control.launchPad, view.Follow);
    }
}
