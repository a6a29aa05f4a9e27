/*
 * Tests of the game scene's field hazards: ice laid by a drag, a rock that shoots and takes
 * damage, clouds, and a black hole. Each test enters play, places pieces with `Piece` and `Move`,
 * and advances time with wait lines. Clones are found by name with `Named`, so a clone count
 * covers every live object of that name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FieldTests : GameTest
{
    [Fact]
    public void DragAwayFromStraightRightLaysIceBarsThatVanishAfterTwoSeconds()
    {
        Play();
        Run("drag 540 1000 540 1400");
        GameObject[] bars = Named("Ice(Clone)");
        Assert.NotEmpty(bars);
        // A vertical screen drag is expected to lay bars at x 0, turned 90 degrees about z.
        Assert.All(bars, bar => Assert.Equal(0f, bar.transform.position.x, 3));
        Assert.All(bars, bar => Assert.Equal(90f, bar.transform.eulerAngles.z, 1));
        Run("wait 2");
        Assert.Empty(Named("Ice(Clone)"));
        Run("drag 300 1000 700 1000");
        Assert.Empty(Named("Ice(Clone)"));
    }

    [Fact]
    public void IceTurnsOrSlowsAPieceByTheAngleBandOfItsCrossing()
    {
        Play();
        Run("drag 540 1000 540 1400");
        GameObject bar = Named("Ice(Clone)")[0];
        Character piece = Piece(0, 1, 0, -20);
        piece.thisrigidbody.velocity = new Vector2(0.1f, 0);
        // Each row holds three values: the bar's angle round the piece in degrees, the expected
        // turn of the velocity in degrees, and the fuel lost. At 10 degrees the heading turns 0.4,
        // at 90 it holds its heading but loses 0.02 fuel, and at 120 nothing changes.
        float[][] cases = { new[] { 10f, 0.4f, 0 }, new[] { -20f, -0.8f, 0 }, new[] { 50f, 0.12f, 0 }, new[] { 90f, 0, 0.02f }, new[] { 120f, 0, 0 } };
        foreach (float[] c in cases)
        {
            // Parking the bar far away for one step ends the old contact, so the next placement
            // counts as a first contact again.
            Move(bar.transform, 50, 50);
            Run("wait 0.02");
            Vector2 velocity = piece.thisrigidbody.velocity;
            float fuel = piece.CurrentEnergy;
            bar.transform.position = piece.transform.position + Quaternion.Euler(0, 0, c[0]) * Vector3.up * 0.5f;
            Run("wait 0.02");
            Assert.Equal(c[1], Vector2.SignedAngle(velocity, piece.thisrigidbody.velocity), 2);
            Assert.Equal(c[2], fuel - piece.CurrentEnergy, 4);
        }
    }

    [Fact]
    public void RockShowsItsHealthFiresAtAnEnemyInRangeAndExplodesAtZero()
    {
        Play();
        EnemieBig rock = Object.FindObjectsOfType<EnemieBig>().First(r => r.transform.position.x > 0);
        Character friend = Piece(0, 2, 5, 3);
        Run("wait 0.02");
        // The team-2 piece draws no shot, and the rock's slider reads 0.7.
        Assert.Empty(Named("RockBullet(Clone)"));
        Assert.Equal(0.7f, rock.GetComponentInChildren<Slider>().value, 4);
        Move(friend, 20, -20);
        Character enemy = Piece(0, 1, 5, 3);
        Run("wait 0.02");
        // A team-1 piece on the same spot draws exactly one bullet, moving straight down at 10
        // units a second.
        GameObject shot = Named("RockBullet(Clone)").Single();
        Assert.Equal(new Vector2(0, -10), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.Contains(enemy.AudioSource.played, clip => clip.name == "HitRock");
        Move(enemy, 5, 5);
        Run("wait 0.02");
        Assert.Equal(0.3f, rock.GetComponentInChildren<Slider>().value, 4);
        Assert.Equal("RockHit", rock.Audiosource.played.Last().name);
        Move(enemy, 20, -20);
        Run("wait 3");
        Assert.Null(rock.GetComponentInChildren<Slider>());
        Assert.Equal(4, Named("RockBullet(Clone)").Length);
        rock.TakeDamage(rock.gameObject, 300);
        Run("wait 0.02");
        // `UnityEngine.Object`'s `==` counts a destroyed object as null, though the reference is
        // kept.
        Assert.True(rock == null);
        Assert.Single(Named("Explosion(Clone)"));
    }

    [Fact]
    public void CloudsNeverOverlapAndOneCrossedSwellsShrinksAndGoesWithAPuff()
    {
        Play();
        GameObject[] clouds = Named("Cloud(Clone)");
        Assert.Equal(6, clouds.Length);
        foreach (GameObject a in clouds)
        {
            foreach (GameObject b in clouds.Where(b => b != a))
            {
                // Each x scale is treated as a diameter, so two clouds must stand farther apart
                // than their summed radii.
                Assert.True(Vector3.Distance(a.transform.position, b.transform.position) > 0.5f * (a.transform.localScale.x + b.transform.localScale.x));
            }
        }
        GameObject cloud = clouds[0];
        float scale = cloud.transform.localScale.x;
        Character piece = Piece(0, 1, cloud.transform.position.x, cloud.transform.position.y);
        Run("wait 0.1");
        Assert.True(cloud.transform.localScale.x > scale);
        Run("wait 0.2");
        Assert.True(cloud.transform.localScale.x < scale);
        Assert.Contains(piece.AudioSource.played, clip => clip.name == "HitCloud");
        Run("wait 0.12");
        Assert.True(cloud == null);
        Run("wait 0.1");
        Assert.Single(Named("CloudPuff(Clone)"));
    }

    [Fact]
    public void BlackHolePullsAPieceInItsReachAndSwallowsItNearTheCentre()
    {
        Play();
        Transform hole = GameObject.Find("BlackHole").transform;
        Character piece = Piece(0, 1, hole.position.x + 4, hole.position.y);
        Run("wait 0.1");
        Assert.True(piece.thisrigidbody.velocity.x < 0);
        // Starting 4 units right of the hole, the piece is pulled straight left, with no vertical
        // velocity.
        Assert.Equal(0f, piece.thisrigidbody.velocity.y, 3);
        Run("wait 2");
        Assert.True(piece == null);
    }
}
