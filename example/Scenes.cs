/*
 * Builds the menu and game scenes entirely in code. It creates the objects, attaches the game's
 * scripts and fills in the fields they read. Register gives the engine one builder per scene name.
 * When a scene loads, Build records its name in current, logs it, then runs the builder. The
 * static players list is shared with Host, which reads it for the "player" command and the report.
 * GameScene empties and refills that list and also makes the first player local. Template objects
 * made with Prefab (pieces, bullets, effects, clouds, ice) are handed to scripts, and the report
 * counts their spawned copies by name.
 */
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The two scenes of the build settings, built in code with the objects, prefabs and inspector
/// values that the scripts read. Art and sound are blank placeholders with names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set before the builder runs, so scripts and Host already see the new scene's name while it
    /// is being built.
    /// </summary>
    public static string current;
    /// <summary>
    /// Filled in creation order: index 0 stands on Platform1 and uses connection 1, index 1 stands
    /// on Platform2 and uses connection 2.
    /// </summary>
    public static List<GameObject> players = new List<GameObject>();

    public static void Register()
    {
        // The names here must match exactly the names passed to SceneManager.LoadScene.
        Engine.AddScene("MenuScene", () => Build("MenuScene", MenuScene));
        Engine.AddScene("GameScene", () => Build("GameScene", GameScene));
    }

    static void Build(string name, System.Action build)
    {
        current = name;
        // This goes through Debug.output, which Host points at its own folding logger.
        Debug.Log("Scene: " + name);
        build();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // Applied after parenting, so the coordinates are relative to the parent. For example,
        // Make("HealthBar", go, 0, 0.8f) sits 0.8 units above its piece.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = Make(name);
        // The flag is the only difference between a template and a plain object from Make.
        go.isPrefab = true;
        return go;
    }

    // What the inspector sets on a private [SerializeField] field.
    static void Set(object target, string field, object value)
    {
        // Reaches only non-public instance fields declared on the object's own runtime type. A
        // misspelled name makes GetField return null, and the SetValue call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }

    static void Collider(GameObject go, float radius, bool trigger)
    {
        // Each call adds a separate collider, so Rock gives one object both a solid collider and a
        // trigger collider.
        Collider2D c = go.AddComponent<Collider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    // A spawned effect that removes itself when its particles die.
    static ParticleSystem Effect(string name)
    {
        // Each call creates a new template. Piece calls this once per piece for ColliderEffect and
        // once for CloudPuff, so each of those templates exists seven times.
        GameObject go = Prefab(name);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        go.AddComponent<CFX_AutoDestructShuriken>();
        return ps;
    }

    static TMP_Text Text(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<TMP_Text>();
    }

    static void GameScene()
    {
        // The list is static, and building the scene again must not leave the previous players in
        // it.
        players.Clear();
        GameObject levelObject = Make("LevelManager");
        LevelManager level = levelObject.AddComponent<LevelManager>();
        levelObject.AddComponent<AudioSource>();
        level.roundsText = Text("RoundsText");
        // Named TimerText so that Frame's name filter skips it.
        level.timerText = Text("TimerText");
        level.ScoreBoard = Text("ScoreBoard");
        level.WhichPlayerWin = Text("WinnerText");
        // The pads sit at x = -3 and x = 3, both at y = -6. Pad i carries player i + 1.
        level.platforms = new[] { Make("Platform1", null, -3, -6).transform, Make("Platform2", null, 3, -6).transform };
        level.TargetBullsEye = Make("BullsEye", null, 0, 18);
        level.TargetBullsEye.AddComponent<SpriteRenderer>().sprite = Art("BullsEye");
        level.CSB = new List<CharacterSwitchButton>();
        level.CCList = new List<CharacterControl>();

        // The order of this array is the index that "click select N" uses: 0 is Rabbit and 6 is
        // RocketCat. The second argument is the energy cost of each piece.
        CharacterSwitchButton.CharacterData[] pieces =
        {
            Piece<Char_Rabbit>("Rabbit", 100),
            Piece<Char_Turtle>("Turtle", 200),
            Piece<Char_Bat>("Bat", 250),
            Piece<Char_Hedgehog>("Hedgehog", 200),
            Piece<Char_Elephant>("Elephant", 300),
            Piece<Char_MilkCow>("MilkCow", 150),
            Piece<Char_RocketCat>("RocketCat", 300),
        };
        // Each player gets its own reference to the same seven piece templates.
        for (int i = 0; i < 2; i++)
        {
            Player(level.platforms[i], pieces, i + 1);
        }
        // The first player starts as the one the host acts for.
        NetworkClient.localPlayer = players[0];

        // One bullet template is shared by both rocks.
        GameObject rockBullet = Prefab("RockBullet");
        rockBullet.AddComponent<Rigidbody2D>();
        rockBullet.AddComponent<SpriteRenderer>().sprite = Art("RockBullet");
        // The rocks sit at (5, 6) and (-5, 12).
        Rock(rockBullet, 5, 6);
        Rock(rockBullet, -5, 12);

        GameObject cloud = Prefab("Cloud");
        cloud.AddComponent<SpriteRenderer>();
        Collider(cloud, 0.5f, true);
        GameObject clouds = Make("Clouds");
        // Cloud spawning is given a bounding area of x from -8 to 8 and y from 0 to 30, a count of
        // 6 clouds, and scale limits of 2 and 3. Its copies of the Cloud template are what the
        // report lists as "Cloud(Clone)".
        cloudspawn spawn = clouds.AddComponent<cloudspawn>();
        spawn.cloudPrefab = cloud;
        spawn.cloudSprites = new[] { Art("Cloud1"), Art("Cloud2") };
        spawn.parentTransform = clouds.transform;
        spawn.leftborder = -8;
        spawn.rightborder = 8;
        spawn.downborder = 0;
        spawn.upborder = 30;
        spawn.cloudnumber = 6;
        spawn.ScaleCloudmin = 2;
        spawn.ScaleCloudmax = 3;

        // The hole sits at (-9, 22) with a trigger radius of 5, and its pull is centred on its own
        // transform.
        GameObject hole = Make("BlackHole", null, -9, 22);
        hole.AddComponent<SpriteRenderer>().sprite = Art("BlackHole");
        Collider(hole, 5, true);
        blackhole pull = hole.AddComponent<blackhole>();
        pull.center = hole.transform;
        pull.pullForce = 500;

        GameObject ice = Prefab("Ice");
        // The tag is lowercase "ice", set alongside the "Player" tag on pieces and the "Rock" tag
        // on rocks.
        ice.tag = "ice";
        ice.AddComponent<SpriteRenderer>().sprite = Art("Ice");
        Collider(ice, 0.5f, true);
        Make("IceMaker").AddComponent<CurlingIceMaker>().rectanglePrefab = ice;
    }

    /// <summary>
    /// Builds one template for character type T and returns it paired with its cost. The parts
    /// shared by every piece come first. Type-specific parts are added only for Bat, Hedgehog and
    /// RocketCat.
    /// </summary>
    static CharacterSwitchButton.CharacterData Piece<T>(string name, float cost) where T : Character
    {
        GameObject go = Prefab(name);
        go.tag = "Player";
        // Every piece has mass 10 and a solid, non-trigger collider of radius 0.5.
        go.AddComponent<Rigidbody2D>().mass = 10;
        Collider(go, 0.5f, false);
        SpriteRenderer main = go.AddComponent<SpriteRenderer>();
        main.sprite = Art(name);
        go.AddComponent<LineRenderer>();
        AudioSource audio = go.AddComponent<AudioSource>();
        // The bar sits 0.8 units above the piece and holds a Fill image and a KMH text.
        GameObject bar = Make("HealthBar", go, 0, 0.8f);
        Make("Fill", bar).AddComponent<Image>();
        Text("KMH", bar);
        // The Animator is attached before T. For RocketCat, that Animator is the one later
        // assigned to RocketCatAnim.
        if (typeof(T) == typeof(Char_Elephant) || typeof(T) == typeof(Char_RocketCat))
        {
            go.AddComponent<Animator>();
        }
        T piece = go.AddComponent<T>();
        piece.MainSpriteRenderer = main;
        piece.BackGroundSpriteRenderer = Make("Background", go).AddComponent<SpriteRenderer>();
        piece.NormalSprite = main.sprite;
        // The sprite names are derived from the piece name. For the Rabbit piece they are
        // "RabbitHurt" and "RabbitDead".
        piece.GetHurtSprite = Art(name + "Hurt");
        piece.DeadSprite = Art(name + "Dead");
        piece.healthbarobj = bar;
        piece.ColliderEffect = Effect("ColliderEffect");
        piece.AudioSource = audio;
        piece.SkillAudioClip = Sound(name + "Skill");
        clouddestroy clouds = go.AddComponent<clouddestroy>();
        clouds.hitcloudSound = Sound("HitCloud");
        clouds.hitrocksound = Sound("HitRock");
        clouds.cloudeffect = Effect("CloudPuff");
        // Only the bat gets a bullet template, with a trigger radius of 0.15 and a spawn point 0.9
        // units above the piece.
        if (piece is Char_Bat bat)
        {
            GameObject bullet = Prefab("BatBullet");
            bullet.AddComponent<Rigidbody2D>();
            Collider(bullet, 0.15f, true);
            bullet.AddComponent<SpriteRenderer>().sprite = Art("BatBullet");
            bullet.AddComponent<Bat_bullet>().hitsound = Sound("BulletHit");
            bat.bulletPrefab = bullet;
            bat.bulletSpawnPoint = Make("BulletSpawn", go, 0, 0.9f).transform;
        }
        if (piece is Char_Hedgehog hedgehog)
        {
            // The skill area is a child with a trigger radius of 2. It starts inactive, which the
            // report shows as "hidden".
            hedgehog.skillarea = Make("SkillArea", go);
            Collider(hedgehog.skillarea, 2, true);
            // The particle system sits on the skill area object itself and is also handed to its
            // skill script.
            hedgehog.skillarea.AddComponent<Hedgehog_Skill>().skilleffect = hedgehog.skillarea.AddComponent<ParticleSystem>();
            hedgehog.skillarea.SetActive(false);
        }
        if (piece is Char_RocketCat cat)
        {
            cat.RocketCatAnim = go.GetComponent<Animator>();
        }
        return new CharacterSwitchButton.CharacterData { characterPrefab = go, energyCost = cost };
    }

    /// <summary>
    /// Builds one player: a controller, a character switcher, an energy bar, a camera and a virtual
    /// camera, placed on the given pad. The player is registered under the given connection number.
    /// </summary>
    static void Player(Transform pad, CharacterSwitchButton.CharacterData[] pieces, int connection)
    {
        GameObject go = Make("Player");
        CharacterControl control = go.AddComponent<CharacterControl>();
        CharacterSwitchButton buttons = go.AddComponent<CharacterSwitchButton>();
        control.energyBar = Make("EnergyBar", go).AddComponent<Scrollbar>();
        control.NoEnergyText = Text("NoEnergyText", go).gameObject;
        // The warning text is written once here. The scripts only receive its object.
        control.NoEnergyText.GetComponent<TMP_Text>().text = "Not enough energy";
        // Each player has its own camera at z = -10, tagged MainCamera, with an orthographic size
        // of 10. Camera.main returns the first of these that is enabled.
        GameObject view = Make("Camera", go, 0, 0, -10);
        view.tag = "MainCamera";
        view.AddComponent<Camera>().orthographicSize = 10;
        view.AddComponent<CameraPlayer>();
        control.VirtualCamera = Make("VirtualCamera", go).AddComponent<CinemachineVirtualCamera>();
        // The Rabbit is selected until the player picks another piece.
        control.selectedcharacter = pieces[0].characterPrefab;
        // The controller and the switcher each hold a private reference to the other, so both
        // links have to be set by reflection.
        Set(control, "CSB", buttons);
        buttons.characterDataArray = pieces;
        Set(buttons, "charctl", control);
        // Registered only after all fields are wired, and added to players in the same order as
        // the connections.
        NetworkServer.AddPlayerForConnection(new NetworkConnectionToClient(connection), go);
        players.Add(go);
    }

    static void Rock(GameObject bulletPrefab, float x, float y)
    {
        GameObject go = Make("Rock", null, x, y);
        go.tag = "Rock";
        go.AddComponent<SpriteRenderer>().sprite = Art("Rock");
        Collider(go, 0.8f, false);
        // Two colliders: a solid body of radius 0.8 and a trigger range of radius 3.
        Collider(go, 3, true);
        EnemieBig rock = go.AddComponent<EnemieBig>();
        rock.Explosion = Effect("Explosion");
        rock.bulletPrefab = bulletPrefab;
        rock.Audiosource = go.AddComponent<AudioSource>();
        rock.hitsound = Sound("RockShot");
        rock.gethitsound = Sound("RockHit");
        // The health bar is the only Slider under the rock, so it is the one the report reads.
        Make("HealthBar", Make("Canvas", go, 0, 1.2f).AddComponent<Canvas>().gameObject).AddComponent<Slider>();
    }

    static void MenuScene()
    {
        GameObject view = Make("Main Camera", null, 0, 0, -10);
        view.tag = "MainCamera";
        view.AddComponent<Camera>();

        GameObject video = Make("StoryVideo");
        MenuButton menu = Make("MenuButton").AddComponent<MenuButton>();
        menu.videoPlayer = video.AddComponent<VideoPlayer>();
        // The menu receives both the video component and its object. The object starts inactive,
        // so the story video is reported as hidden until something shows it.
        menu.videoplayer = video;
        video.SetActive(false);

        GameObject meteor = Prefab("Meteor");
        meteor.AddComponent<Rigidbody2D>();
        meteor.AddComponent<SpriteRenderer>().sprite = Art("Meteor");
        MainMenuBackgroundMeteroid meteors = Make("Meteors").AddComponent<MainMenuBackgroundMeteroid>();
        // Two meteors share one template. Only the second sets a respawn time (2); the first
        // leaves it at its default.
        meteors.meteors = new[]
        {
            new MainMenuBackgroundMeteroid.Meteor { prefab = meteor, spawnLocation = new Vector2(-8, 6), targetLocation = new Vector2(8, -2), force = 300, lifeTime = 5 },
            new MainMenuBackgroundMeteroid.Meteor { prefab = meteor, spawnLocation = new Vector2(8, 8), targetLocation = new Vector2(-6, 0), force = 200, lifeTime = 6, respawnTime = 2 },
        };

        GameObject tile = Prefab("BackgroundTile");
        tile.AddComponent<SpriteRenderer>();
        BGgenerator generator = Make("BGgenerator").AddComponent<BGgenerator>();
        generator.backgroundPrefab = tile;
        generator.backgroundSprites = new[] { Art("Planet"), Art("Star"), Art("Nebula") };
        // Named "Background" because the report finds this object by that name and lists its
        // children as sprites.
        generator.backgroundParent = Make("Background");
        generator.backgroundParent.AddComponent<BackgroundGyroMove>();
        generator.numObjects = 10;

        GameObject ship = Make("Player");
        player pilot = ship.AddComponent<player>();
        pilot.background1 = Make("Background1", ship);
        pilot.background1.AddComponent<MeshRenderer>();
        pilot.background1.AddComponent<ScrollUV>();
        pilot.background2 = Make("Background2", ship);
        pilot.background2.AddComponent<MeshRenderer>();
        pilot.background2.AddComponent<FollowUV>();
        pilot.backgroundstar = Make("BackgroundStar", ship);
        pilot.backgroundstar.AddComponent<MeshRenderer>();
        // Two pairs of texture scales: (1, 1) and (2, 2), then (1, 1) and (1.5, 1.5). The report
        // shows the resulting scales of Background1 and BackgroundStar.
        pilot.orizoom = new Vector2(1, 1);
        pilot.zoomin = new Vector2(2, 2);
        pilot.orizoompl = new Vector2(1, 1);
        pilot.zoominpl = new Vector2(1.5f, 1.5f);

        GameObject rotating = Make("RotatingEffect");
        // Looping keeps the effect reported as playing for as long as it has not been stopped,
        // regardless of its duration.
        rotating.AddComponent<ParticleSystem>().loop = true;
        rotating.AddComponent<CFX2_AutoRotate>();
        rotating.AddComponent<CFX_InspectorHelp>().Title = "Rotating effect";
        GameObject looped = Make("LoopedEffect");
        looped.AddComponent<ParticleSystem>().loop = true;
        looped.AddComponent<CFX_AutoStopLoopedEffect>();
        looped.AddComponent<CFX_Demo_Translate>();
        // This auto-destruct is told only to deactivate, so the object stays in the scene and the
        // report lists it as inactive instead of dropping it.
        looped.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        GameObject group = Make("EffectGroup");
        group.AddComponent<CFX_AutodestructWhenNoChildren>();
        // The sparks get durations of 1 and 2, are non-looping, and each destroys itself. Once
        // EffectGroup can no longer be found, the report prints "gone".
        for (int i = 1; i <= 2; i++)
        {
            GameObject spark = Make("Spark" + i, group);
            spark.AddComponent<ParticleSystem>().duration = i;
            spark.AddComponent<CFX_AutoDestructShuriken>();
        }
        Make("RandomDirEffect").AddComponent<CFX_Demo_RandomDir>();
        GameObject fixedEffect = Make("ThreadFixEffect");
        fixedEffect.AddComponent<ParticleSystem>().loop = true;
        // The child system loops too, so both the parent and the child effect stay playing.
        Make("Sparks", fixedEffect).AddComponent<ParticleSystem>().loop = true;
        fixedEffect.AddComponent<CFX_ShurikenThreadFix>();
        // The camera starts at z = -10 and is centred on RotatingEffect.
        Make("EffectCamera", null, 0, 0, -10).AddComponent<CFX_Demo_RotateCamera>().rotationCenter = rotating.transform;
    }
}
