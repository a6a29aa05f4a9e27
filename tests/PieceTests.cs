/*
 * Checks each piece's skill in a running game. Every test starts play, places pieces with the
 * shared Piece helper and advances time with Run wait commands. It then checks health, energy,
 * physics, audio and animator triggers. Bullets are looked up by their clone name each time they
 * are counted, so a count of zero means every fired bullet has been removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PieceTests : GameTest
{
    static GameObject[] Bullets()
    {
        return Named("BatBullet(Clone)");
    }

    [Fact]
    public void BatFiresAboutOnceASecondAndItsBulletHitsAnEnemyThenLeavesTheScreen()
    {
        Play();
        Character bat = Piece(2, 1, 0, -8, 1);
        Character enemy = Piece(0, 2, 0, -5, 2);
        // After 0.62 seconds exactly one bullet is expected, moving straight up at 15.
        Run("wait 0.62");
        Assert.Single(Bullets());
        Assert.Equal(new Vector2(0, 15), Bullets()[0].GetComponent<Rigidbody2D>().velocity);
        Assert.Contains(bat.SkillAudioClip, bat.AudioSource.played);
        // 0.2 seconds later that bullet has hit the enemy and been removed, costing it 100 health.
        Run("wait 0.2");
        Assert.Empty(Bullets());
        Assert.Equal(enemy.maxHp - 100, enemy.CurrentHp);
        Assert.Equal("BulletHit", bat.AudioSource.played.Last().name);
        // With the enemy moved aside, the next bullet has nothing to hit and must leave the
        // screen; health still at maxHp - 100 shows it struck nothing.
        Move(enemy, 5, -20);
        Run("wait 1");
        Assert.Single(Bullets());
        Run("wait 0.5");
        Assert.Empty(Bullets());
        Assert.Equal(enemy.maxHp - 100, enemy.CurrentHp);
    }

    [Fact]
    public void BatBulletsSpareTeammatesAndDeadPiecesButAreStillPutAway()
    {
        Play();
        Piece(2, 1, 0, -8, 1);
        Character mate = Piece(0, 1, 0, -5, 2);
        // The teammate draws no bullet at all and keeps full health.
        Run("wait 0.7");
        Assert.Empty(Bullets());
        Assert.Equal(mate.maxHp, mate.CurrentHp);
        Move(mate, 5, -20);
        Character dead = Piece(0, 2, 0, -5, 3);
        // The piece named dead keeps full health and no bullet remains afterwards.
        Run("wait 1");
        Assert.Empty(Bullets());
        Assert.Equal(dead.maxHp, dead.CurrentHp);
    }

    [Fact]
    public void ElephantGrowsAtOutOfFuelPushingWhatItTouchesAndShrinksWhenDead()
    {
        Play();
        Character elephant = Piece(4, 1, 0, -20, 1);
        Character mate = Piece(0, 1, 3, -20);
        elephant.CurrentEnergy = 0.5f;
        elephant.thisrigidbody.velocity = new Vector2(0.1f, 0);
        Move(mate, 1, -20);
        // Touching the mate raises the speed from 0.1 to 0.15, one and a half times.
        Run("wait 0.02");
        Assert.Equal(0.15f, elephant.thisrigidbody.velocity.x, 4);
        // The expected energy works out as (0.5 + 2 - 0.02) * 2 = 4.96.
        Assert.Equal((0.5f + 2 - 0.02f) * 2, elephant.CurrentEnergy, 4);
        Move(mate, 10, -20);
        // The enemy sits 1.2 units to the elephant's left, so a push after growing shows as a
        // leftward speed below -0.9.
        Character enemy = Piece(0, 2, elephant.transform.position.x - 1.2f, -20, 2);
        elephant.CurrentEnergy = 0.01f;
        Run("wait 0.5");
        Assert.Equal(2, elephant.stage);
        Assert.Equal(3f, elephant.transform.localScale.x);
        Assert.Equal(200f, elephant.thisrigidbody.mass);
        Assert.True(enemy.thisrigidbody.velocity.x < -0.9f);
        elephant.CurrentHp = 0;
        Run("wait 0.5");
        Assert.Equal(1f, elephant.transform.localScale.x);
        Assert.Equal(10f, elephant.thisrigidbody.mass);
        // One Play1 trigger is expected from growing and one from shrinking.
        Assert.Equal(new[] { "Play1", "Play1" }, elephant.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void HedgehogAreaHurtsEnemiesInStageTwoOnceASecondButNeverItsTeam()
    {
        Play();
        Char_Hedgehog hedgehog = (Char_Hedgehog)Piece(3, 1, 0, -20, 2);
        Run("wait 0.02");
        Hedgehog_Skill area = hedgehog.skillarea.GetComponent<Hedgehog_Skill>();
        Assert.True(hedgehog.skillarea.activeSelf);
        Assert.Equal(1, area.team);
        Character mate = Piece(0, 1, 1.5f, -20, 2);
        Character first = Piece(0, 2, -1.5f, -20, 2);
        // Both new pieces are 1.5 units away, yet only the enemy loses the 500 area damage.
        Run("wait 0.02");
        Assert.Equal(mate.maxHp, mate.CurrentHp);
        Assert.Equal(first.maxHp - 500, first.CurrentHp);
        // This enemy sits 1.5 units above and stays unharmed through the next half second.
        Character second = Piece(0, 2, 0, -18.5f, 2);
        Run("wait 0.5");
        Assert.Equal(second.maxHp, second.CurrentHp);
        // Moving it away and back after the once-a-second interval lets the next tick land,
        // together with the hedgehog's collision damage.
        Move(second, 0, -10);
        Run("wait 0.5");
        Move(second, 0, -19.2f);
        Run("wait 0.02");
        Assert.Equal(second.maxHp - 500 - hedgehog.collisionDamage, second.CurrentHp);
        // Dropping back to stage 1 hides the area.
        hedgehog.stage = 1;
        Run("wait 0.02");
        Assert.False(hedgehog.skillarea.activeSelf);
    }

    [Fact]
    public void MilkCowHealsEachTeammateOnceRevivesTheDeadAndLeavesAtOutOfFuel()
    {
        Play();
        Character cow = Piece(5, 1, 0, -20, 1);
        Character mate = Piece(0, 1, 3, -20, 2);
        mate.CurrentHp = 100;
        // Two touches take the mate from 100 to 600: the first heals 500 and the second adds
        // nothing.
        for (int i = 0; i < 2; i++)
        {
            Move(mate, 0.8f, -20);
            Run("wait 0.02");
            Move(mate, 3, -20);
            Run("wait 0.02");
        }
        Assert.Equal(600f, mate.CurrentHp);
        Assert.Contains(cow.SkillAudioClip, cow.AudioSource.played);
        Character dead = Piece(0, 1, 10, -20, 3);
        dead.CurrentHp = 0;
        Run("wait 0.02");
        // The collision is called directly and brings the dead piece back at stage 2 with 500
        // health.
        cow.HandeCollisionWithCharacter(dead);
        Assert.Equal(2, dead.stage);
        Assert.Equal(500f, dead.CurrentHp);
        dead.stage = 3;
        dead.CurrentHp = -100;
        // From stage 3 with negative health, health is reset to half of maxHp.
        dead.IfStage3BackToStage2();
        Assert.Equal(dead.maxHp * 0.5f, dead.CurrentHp);
        cow.CurrentEnergy = 0.01f;
        Run("wait 0.1");
        // Unity's overloaded == reports a destroyed object as null, so the cow is gone once its
        // fuel runs out.
        Assert.True(cow == null);
    }

    [Fact]
    public void RocketCatPlaysInFlightAndHidesWhenItsFuelIsGone()
    {
        Play();
        Character cat = Piece(6, 1, 0, -20, 1);
        Run("wait 0.02");
        Assert.Contains("Play1", cat.GetComponent<Animator>().triggers);
        cat.CurrentEnergy = 0.01f;
        Run("wait 0.02");
        // Unlike the cow, the cat is only deactivated, not destroyed.
        Assert.False(cat.gameObject.activeSelf);
    }
}
