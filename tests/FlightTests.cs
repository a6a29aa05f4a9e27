/*
 * Tests of a launched piece: fuel drain and its readouts, running dry, death, the teammate bonus,
 * hit damage and team colours. The stage argument of `Piece` sets the flight stage directly. The
 * asserts in these tests and the launch tests show stage 0 on the pad, 1 in flight, 2 out of fuel
 * and 3 dead.
 */
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
    [Fact]
    public void FuelDrainsThenThePieceRunsOutEasesToAStopAndDiesAtZeroHealth()
    {
        Play();
        Run("click select 1");
        Character piece = Host.Local<CharacterControl>().selectedcharacter.GetComponent<Character>();
        Run("drag 540 700 540 500");
        Move(piece, 0, -40);
        Run("wait 0.5");
        float fuel = piece.CurrentEnergy;
        Run("wait 1");
        // One second of flight costs exactly 1 fuel.
        Assert.Equal(fuel - 1, piece.CurrentEnergy, 2);
        // The speed text is the speed times 50, cut to a whole number: 3.3 units a second shows
        // 165 KMH.
        Assert.Equal((int)(piece.thisrigidbody.velocity.magnitude * 50) + " KMH", piece.speedText.text);
        Assert.Equal(piece.CurrentEnergy / piece.MaxEnergy, piece.healthbarimage.fillAmount, 3);
        // Waits a tenth of a second past the remaining fuel, so the piece runs dry.
        Run("wait " + (piece.CurrentEnergy + 0.1f));
        Assert.Equal(2, piece.stage);
        Assert.Equal("OutOfFuel", piece.speedText.text);
        Assert.Equal(new Color(0.71f, 0.39f, 0f), piece.healthbarimage.color);
        // Just after running dry the piece still climbs, and 4 s later it has stopped.
        Assert.True(piece.thisrigidbody.velocity.y > 0);
        Run("wait 4");
        Assert.Equal(Vector2.zero, piece.thisrigidbody.velocity);
        piece.TakeDamage(piece.gameObject, piece.maxHp);
        Run("wait 0.1");
        Assert.Equal(3, piece.stage);
        Assert.Same(piece.DeadSprite, piece.MainSpriteRenderer.sprite);
        Assert.True(piece.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void ATeammateNearbyDoublesFuelAndFuelPastTheMaximumIsHalved()
    {
        Play();
        Character piece = Piece(0, 1, 0, -20, 1);
        piece.CurrentEnergy = piece.MaxEnergy + 1;
        Run("wait 0.02");
        Assert.Equal(piece.MaxEnergy * 0.5f, piece.CurrentEnergy);
        Piece(0, 1, 1.5f, -21);
        Run("wait 0.02");
        // The doubling comes after the step's drain. With `MaxEnergy` 100, fuel first falls from
        // 101 to 50, then becomes (50 - 0.02) × 2 = 99.96.
        Assert.Equal((piece.MaxEnergy * 0.5f - 0.02f) * 2, piece.CurrentEnergy, 4);
    }

    [Fact]
    public void AHitCostsFuelInStageOneHealthInStageTwoAndShowsTheHurtSprite()
    {
        Play();
        Character rabbit = Piece(0, 1, 0, -20, 1);
        Character turtle = Piece(1, 2, 3, -20, 2);
        float fuel = rabbit.CurrentEnergy;
        Move(turtle, 0.8f, -20);
        Run("wait 0.02");
        // The stage-1 rabbit pays 5% of its `MaxEnergy` in fuel plus 0.02 s of drain, and no
        // health. The stage-2 turtle loses the rabbit's `collisionDamage` in health.
        Assert.Equal(fuel - rabbit.MaxEnergy * 0.05f - 0.02f, rabbit.CurrentEnergy, 4);
        Assert.Equal(rabbit.maxHp, rabbit.CurrentHp);
        Assert.Equal(turtle.maxHp - rabbit.collisionDamage, turtle.CurrentHp);
        Assert.Same(rabbit.GetHurtSprite, rabbit.MainSpriteRenderer.sprite);
        Run("wait 1");
        Assert.Same(rabbit.NormalSprite, rabbit.MainSpriteRenderer.sprite);
    }

    [Fact]
    public void EachPieceDamagesOtherTeamsByItsOwnRule()
    {
        Play();
        Character hedgehog = Piece(3, 1, 0, -30, 1);
        Character enemy = Piece(0, 2, 0.8f, -30, 2);
        Character bat = Piece(2, 1, 10, -30, 2);
        // The pairs sit 10 units apart, so only each piece and its neighbour 0.8 away touch. The
        // bat and its mate share team 2.
        Character mate = Piece(0, 1, 10.8f, -30, 2);
        Character cat = Piece(6, 1, 20, -30, 1);
        Character target = Piece(0, 2, 20.8f, -30, 2);
        Run("wait 0.02");
        Assert.Equal(enemy.maxHp, enemy.CurrentHp);
        Assert.Equal(mate.maxHp, mate.CurrentHp);
        Assert.Equal(target.maxHp - cat.collisionDamage, target.CurrentHp);
        Assert.False(cat.gameObject.activeSelf);
    }

    [Fact]
    public void TeamsOneToFiveHaveTheirColoursAndAnyOtherIsWhite()
    {
        Play();
        Character piece = Piece(0, 0, 0, -20);
        // The array is indexed by team, and the white at 0 and 6 covers teams outside 1 to 5.
        Color[] colours = { Color.white, Color.red, new Color(0.5f, 0.5f, 1f), Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.white };
        for (int team = 0; team < colours.Length; team++)
        {
            piece.SetBackgroundSpriteColor(team);
            Assert.Equal(colours[team], piece.BackGroundSpriteRenderer.color);
        }
    }
}
