/*
 * Tests of the menu scene the host starts in: the story, exit and play buttons, the meteors, the
 * gyro-driven background and scrolling backdrops, and the demo effects. Time moves with wait
 * lines, and input with tilt, keys and mouse lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class MenuTests : GameTest
{
    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void ButtonsPlayTheStoryFromItsStartHideItQuitAndStartTheGame()
    {
        MenuButton menu = Find<MenuButton>("MenuButton");
        // The story button toggles. The first click shows the `videoplayer` object and plays
        // `videoPlayer`, the second hides it, and the third restarts from 0 even though time was
        // set to 5.
        Run("click story");
        Assert.True(menu.videoplayer.activeSelf);
        Assert.True(menu.videoPlayer.isPlaying);
        menu.videoPlayer.time = 5;
        Run("click story");
        Assert.False(menu.videoplayer.activeSelf);
        Run("click story");
        Assert.Equal(0, menu.videoPlayer.time);
        Run("click exit");
        Assert.True(Application.quitRequested);
        Run("click play");
        Assert.Equal("GameScene", Scenes.current);
        Assert.NotNull(GameObject.Find("LevelManager"));
    }

    [Fact]
    public void MeteorsFlyTowardTheirTargetSpinningShrinkAtTheEndAndComeAgain()
    {
        Run("wait 0.1");
        Transform meteors = GameObject.Find("Meteors").transform;
        MainMenuBackgroundMeteroid.Meteor first = meteors.GetComponent<MainMenuBackgroundMeteroid>().meteors[0];
        Vector2 spawn = meteors.TransformPoint(first.spawnLocation);
        Rigidbody2D rock = Object.FindObjectsOfType<Rigidbody2D>().OrderBy(r => Vector2.Distance(r.transform.position, spawn)).First();
        Vector2 heading = ((Vector2)meteors.TransformPoint(first.targetLocation) - spawn).normalized;
        // This matches `force` × `fixedDeltaTime` from the stub's `AddForce` on a body of mass 1.
        // For example, force 100 at a 0.02 s step gives 2 units a second along the heading.
        Assert.Equal(first.force * Time.fixedDeltaTime, rock.velocity.x * heading.x + rock.velocity.y * heading.y, 3);
        Assert.InRange(rock.angularVelocity, first.minSpin, first.maxSpin);
        // At 0.6 s before its `lifeTime`, the meteor's scale has shrunk to between 0.1 and 0.9. At
        // `lifeTime` it is gone, and after `respawnTime` one is back near the spawn.
        Run("wait " + (first.lifeTime - 0.6f));
        Assert.InRange(rock.transform.localScale.x, 0.1f, 0.9f);
        Run("wait 0.6");
        Assert.True(rock == null);
        Run("wait " + first.respawnTime);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody2D>(), r => Vector2.Distance(r.transform.position, spawn) < 0.5f);
    }

    [Fact]
    public void BackgroundIsScatteredSlidesWithTheGyroScrollsFollowsAndZooms()
    {
        Transform background = GameObject.Find("Background").transform;
        Run("wait 0.02");
        Vector2[] spots = background.Cast<Transform>().Select(t => (Vector2)t.localPosition).ToArray();
        Assert.Equal(10, spots.Length);
        // The 10 children stand at least 2 apart from each other.
        Assert.All(spots, a => Assert.All(spots.Where(b => !b.Equals(a)), b => Assert.True(Vector2.Distance(a, b) >= 2f)));
        player pilot = Find<player>("Player");
        Material scroll = pilot.background1.GetComponent<Renderer>().material;
        float offset = scroll.mainTextureOffset.x;
        Run("tilt 0.5", "keys 1 0", "mouse 0 1", "wait 1");
        Assert.Equal(2.5f, background.position.x, 2);
        Assert.Equal(offset + 0.1f, scroll.mainTextureOffset.x, 3);
        // After 1 s of tilt 0.5 and keys 1 0, the background sits at x 2.5 and the player at x 5.
        Assert.Equal(5f, pilot.transform.position.x, 2);
        Assert.Equal(2.5f, pilot.background2.GetComponent<Renderer>().material.mainTextureOffset.x, 2);
        // This expects 2% of the gap to 2 to close in each of 50 steps, so the scale moves from 1
        // to about 1.64 (0.98^50 ≈ 0.364).
        Assert.Equal(1 + (1 - (float)System.Math.Pow(0.98, 50)), scroll.mainTextureScale.x, 2);
        Assert.Equal(1.5f - 0.5f * (float)System.Math.Pow(0.98, 50), pilot.backgroundstar.GetComponent<Renderer>().material.mainTextureScale.x, 2);
        Run("mouse 1 1", "wait 1");
        Assert.True(scroll.mainTextureScale.x < 1.5f);
    }

    [Fact]
    public void EffectsTurnMoveAimStopAndRemoveThemselves()
    {
        ParticleSystem threadFix = Find<ParticleSystem>("ThreadFixEffect");
        Assert.False(threadFix.isPlaying);
        Transform spark = GameObject.Find("Spark1").transform;
        Transform looped = GameObject.Find("LoopedEffect").transform;
        Run("wait 0.02");
        Assert.True(threadFix.isPlaying);
        Vector3 randomDir = GameObject.Find("RandomDirEffect").transform.eulerAngles;
        Assert.Equal(0f, randomDir.x + randomDir.z, 3);
        Run("wait 0.48");
        Assert.Equal(20f, GameObject.Find("RotatingEffect").transform.eulerAngles.y, 1);
        Assert.Equal(15f, looped.position.z, 1);
        Vector3 camera = GameObject.Find("EffectCamera").transform.position;
        // The camera stays 10 from the centre in the x-z plane and sits 15 degrees round at 0.5 s,
        // giving x = -10 sin 15° ≈ -2.59.
        Assert.Equal(-10f * (float)System.Math.Sin(System.Math.PI / 12), camera.x, 2);
        Assert.Equal(10f, new Vector2(camera.x, camera.z).magnitude, 2);
        // By 2.6 s the looped effect has stopped and its `CFX_Demo_Translate` is disabled, while
        // the spark and `EffectGroup` are destroyed. A second later the looped effect still exists
        // but is inactive.
        Run("wait 2.1");
        Assert.False(looped.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(looped.GetComponent<CFX_Demo_Translate>().enabled);
        Assert.True(spark == null);
        Assert.Null(GameObject.Find("EffectGroup"));
        Run("wait 1");
        Assert.False(looped == null);
        Assert.False(looped.gameObject.activeSelf);
    }

    [Fact]
    public void SpawnedHitEffectsRemoveThemselvesWhenTheirParticlesDie()
    {
        Play();
        Assert.NotEmpty(Named("ColliderEffect(Clone)"));
        // Every `ColliderEffect` clone is gone within 1.5 s of play.
        Run("wait 1.5");
        Assert.Empty(Named("ColliderEffect(Clone)"));
    }
}
