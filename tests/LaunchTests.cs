using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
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
        Assert.Equal(pull.magnitude * control.power * (1 + 0.1f * character.moveSpeed) / body.mass, body.velocity.y, 3);
        Assert.Equal(1, character.team);
        Assert.Equal(1, character.stage);
        Assert.Equal(Color.red, character.BackGroundSpriteRenderer.color);
        Assert.DoesNotContain(piece, Level.playergameobjects);
        Assert.Equal(1f, control.energyBar.size);
        Run("wait 0.5");
        Assert.Contains(piece, Level.playergameobjects);
        Assert.InRange(control.energyBar.size, 600f / 700f, 620f / 700f);
    }
}
