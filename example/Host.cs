/*
 * Runs the game's scripts from typed commands and prints what a player would see. The constructor
 * resets the device state, registers the scenes and loads MenuScene. Each Run call reads one
 * command and either changes the input state, calls a button handler, or advances frames through
 * Wait, Drag and Frame. Every printed line from the scripts or from Frame goes through Log, which
 * folds consecutive identical lines into one with a count until Flush writes it. Run flushes after
 * every command, so each command's output appears before the next line of input is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Mirror;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: loads MenuScene first, feeds the typed input to the device, advances
/// the clock and prints what the screen would show.
/// </summary>
public class Host
{
    TextWriter output;
    /// <summary>
    /// Holds, for each text object, the text last printed, so Frame can tell a change from a
    /// repeat. Entries are only added or overwritten, never removed.
    /// </summary>
    Dictionary<TMP_Text, string> shown = new Dictionary<TMP_Text, string>();
    /// <summary>
    /// The line waiting to be written; null when nothing is pending.
    /// </summary>
    string lastLine;
    /// <summary>
    /// How many times in a row lastLine has arrived, including the first.
    /// </summary>
    int repeats;
    const string Usage = "Commands: wait S | drag X1 Y1 X2 Y2 | click NAME [N] | player N | keys H V | mouse B 1/0 | tilt Y | show | quit";

    public Host(TextWriter output)
    {
        this.output = output;
        // Routes the scripts' Debug.Log and Debug.LogError through the same folding as the host's
        // own lines.
        Debug.output = Log;
        // Input, SystemInfo and Application keep their state in static fields, so every new Host
        // starts from a blank device: no touches or axes, no buttons held, an untilted gyroscope
        // and no quit request.
        Input.touches.Clear();
        Input.axes.Clear();
        Input.mouseButtons = new bool[3];
        Input.gyro = new Gyroscope();
        SystemInfo.supportsGyroscope = true;
        Application.quitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene("MenuScene");
        // Writes the pending line left by the scene load, which is the "Scene: MenuScene" line
        // from Scenes.Build.
        Flush();
    }

    // A line repeated frame after frame is printed once with its count.
    void Log(string line)
    {
        // Example: the sequence A, A, A, B keeps A pending with repeats at 3, then the B call
        // flushes "A (x3)" and leaves B pending.
        if (line == lastLine)
        {
            repeats++;
            return;
        }
        Flush();
        lastLine = line;
        repeats = 1;
    }

    void Flush()
    {
        // Flush is safe to call twice in a row, because the second call finds nothing pending and
        // writes nothing.
        if (lastLine != null)
        {
            output.WriteLine(repeats > 1 ? $"{lastLine} (x{repeats})" : lastLine);
        }
        lastLine = null;
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds divided by the fixed step, rounded to the nearest whole
        // number. A wait shorter than half a step, or a negative wait, runs no frames at all.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Engine.step); i++)
        {
            Frame();
        }
    }

    // A frame; a text that appears or changes is printed, but for those that change every frame.
    void Frame()
    {
        Engine.Step();
        // The two names are matched exactly. Every piece's speed text under its health bar is
        // named KMH, so all of them are skipped.
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.name != "KMH" && t.name != "TimerText"))
        {
            // A text seen for the first time is printed too, because it has no entry yet.
            if (!shown.TryGetValue(text, out string old) || old != text.text)
            {
                Log($"{text.name}: {text.text}");
            }
            // Stored even when nothing changed, so the next frame compares against the current
            // value.
            shown[text] = text.text;
        }
    }

    // One finger goes down, moves over several frames and lifts.
    public void Drag(float x1, float y1, float x2, float y2)
    {
        const int moves = 5;
        // There are seven iterations. At i = 0 the phase is Began at the start point (t = 0). For
        // i = 1 to 5 it is Moved, at t = 0.2 up to 1.0. At i = 6 it is Ended, and Math.Min keeps t
        // at 1, so the release happens at the end point.
        for (int i = 0; i <= moves + 1; i++)
        {
            float t = Math.Min(i, moves) / (float)moves;
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > moves ? TouchPhase.Ended : TouchPhase.Moved;
            if (phase == TouchPhase.Ended)
            {
                // The release clears the aim line, so it is printed as the screen showed it.
                foreach (LineRenderer line in Object.FindObjectsOfType<LineRenderer>().Where(l => l.positionCount == 2))
                {
                    Log($"Aim line from {line.positions[0]} to {line.positions[1]}");
                }
            }
            // Exactly one touch is present during each frame of the drag. The previous frame's
            // touch is removed first.
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t), phase = phase });
            Frame();
        }
        // Frames after the drag see no touch at all, rather than a lingering Ended one.
        Input.touches.Clear();
    }

    public static T Local<T>()
    {
        // Reads from whichever player object NetworkClient.localPlayer points at. Scenes.GameScene
        // sets it to the first player, and the "player" command changes it.
        return NetworkClient.localPlayer.GetComponent<T>();
    }

    // Runs one typed command; false once the program should end. A missing or unreadable number,
    // or one out of range, prints the commands and reads on.
    public bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word is parsed as an empty string, which makes float.Parse throw
        // FormatException, so it lands in the catch below. The invariant culture means a decimal
        // point is always '.', whatever the machine's locale.
        Func<int, float> f = i => float.Parse(i < w.Length ? w[i] : "", CultureInfo.InvariantCulture);
        try
        {
            // An empty or blank line maps to "" and reaches the default case, which prints the
            // usage.
            switch (w.Length == 0 ? "" : w[0])
            {
                case "wait":
                    Wait(f(1));
                    break;
                case "drag":
                    Drag(f(1), f(2), f(3), f(4));
                    break;
                // "click" with no name fails the guard and falls through to the usage. Without a
                // number, the index is 0.
                case "click" when w.Length > 1:
                    // The cast truncates toward zero, so "click select 2.7" uses index 2.
                    Click(w[1], w.Length > 2 ? (int)f(2) : 0);
                    break;
                // The guard parses the number itself, so an unreadable number throws from here and
                // is caught below. For example, "player 2" with two players picks players[1].
                // "player 1.5" passes the range check and truncates to players[0]. "player 3"
                // falls to the usage.
                case "player" when f(1) >= 1 && f(1) <= Scenes.players.Count:
                    NetworkClient.localPlayer = Scenes.players[(int)f(1) - 1];
                    break;
                case "keys":
                    // Both numbers are parsed before either axis is written. So "keys 1", with V
                    // missing, throws and leaves both axes as they were.
                    float h = f(1), v = f(2);
                    Input.axes["Horizontal"] = h;
                    Input.axes["Vertical"] = v;
                    break;
                // The range check runs on the raw float, so "mouse 2.5" passes (2.5 < 3) and sets
                // button 2. Any value other than 0 for the state means held.
                case "mouse" when f(1) >= 0 && f(1) < Input.mouseButtons.Length:
                    Input.mouseButtons[(int)f(1)] = f(2) != 0;
                    break;
                case "tilt":
                    // The tilt value goes straight into the y component, with w fixed at 1, and is
                    // not normalised.
                    Input.gyro.attitude = new Quaternion(0, f(1), 0, 1);
                    break;
                case "show":
                    // Show writes straight to output, bypassing Log, so any pending line is
                    // flushed first to keep the order.
                    Flush();
                    Show();
                    break;
                case "quit":
                    // Returns before the quit check below, so "quit" prints no "Application quit"
                    // line.
                    Flush();
                    return false;
                default:
                    Log(Usage);
                    break;
            }
        }
        catch (FormatException)
        {
            Log(Usage);
        }
        // Folding never spans two commands. The same line at the end of one wait and at the start
        // of the next is printed twice.
        Flush();
        // Set when a script calls Application.Quit, for example through the menu's exit handler.
        // Once set, the flag stays set for the rest of the run, so the loop ends here.
        if (Application.quitRequested)
        {
            output.WriteLine("Application quit");
            return false;
        }
        return true;
    }

    // The scene's buttons, wired to their handlers.
    public void Click(string name, int index)
    {
        // Which handlers exist depends on the scene name recorded by Scenes.Build. Only "play"
        // runs an extra frame afterwards.
        if (Scenes.current == "MenuScene")
        {
            MenuButton menu = Object.FindObjectsOfType<MenuButton>()[0];
            switch (name)
            {
                case "play":
                    menu.OnPlayButtonPressed();
                    // The loaded scene's first frame, as the screen shows it once drawn.
                    Frame();
                    return;
                case "story":
                    menu.OnStoryButtonPressed();
                    return;
                case "exit":
                    menu.OnExitPressed();
                    return;
            }
        }
        else
        {
            switch (name)
            {
                // An index outside the piece list fails the guard and reaches the message below,
                // as does any name not handled in the current scene.
                case "select" when index >= 0 && index < Local<CharacterSwitchButton>().characterDataArray.Length:
                    Local<CharacterSwitchButton>().OnButtonClick(index);
                    return;
                case "focus":
                    Local<CharacterControl>().FocusOnLauchPad();
                    return;
                case "follow":
                    Local<CharacterControl>().VirtualCameraFollowLaunchPad();
                    return;
            }
        }
        // Example: "click select 9" in GameScene prints "No button select 9 in GameScene". An
        // index of 0 is left out of the message.
        Log("No button " + name + (index != 0 ? " " + index : "") + " in " + Scenes.current);
    }

    void Show()
    {
        // The report is written directly and unfolded. The time is shown with two decimals.
        output.WriteLine($"== {Scenes.current} at {Time.time:F2} s ==");
        // Unlike Frame, only KMH is skipped here, so TimerText does appear in the report.
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.name != "KMH"))
        {
            output.WriteLine($"{text.name}: {text.text}");
        }
        if (Scenes.current == "GameScene")
        {
            foreach (GameObject p in Scenes.players)
            {
                // One line per player, in creation order. "(local)" marks the player that Local<T>
                // and the click handlers act on.
                CharacterControl c = p.GetComponent<CharacterControl>();
                string local = p == NetworkClient.localPlayer ? " (local)" : "";
                output.WriteLine($"Player{local}: team {c.team}, energy bar {c.energyBar.size:F2}, camera {(p.GetComponentInChildren<Camera>().enabled ? "on" : "off")}, cost {p.GetComponent<CharacterSwitchButton>().energyCost}");
            }
            foreach (Character c in Object.FindObjectsOfType<Character>())
            {
                // Only a hedgehog has a skill area to report. Every other character gets an empty
                // string.
                string skill = c is Char_Hedgehog hedgehog ? $", skill area {(hedgehog.skillarea.activeSelf ? "shown" : "hidden")}" : "";
                Animator animator = c.GetComponent<Animator>();
                // Only pieces built with an Animator report triggers: the count recorded so far
                // and the most recent one.
                string triggers = animator != null ? $", triggers {animator.triggers.Count} {animator.triggers.LastOrDefault()}" : "";
                // The null-conditional operators print an empty field when a piece has no health
                // bar image or speed text.
                output.WriteLine($"{c.GetType().Name}: team {c.team}, colour {c.BackGroundSpriteRenderer.color}, stage {c.stage}, at {c.transform.position}, velocity {c.thisrigidbody.velocity}, health {c.CurrentHp:F0}, fuel {c.CurrentEnergy:F2}, bar {c.healthbarimage?.fillAmount:F2} {c.healthbarimage?.color}, \"{c.speedText?.text}\", sprite {c.MainSpriteRenderer.sprite}, scale {c.transform.localScale.x:F2}{skill}{triggers}");
            }
            // This is the local player's virtual camera only. The other player's follow target is
            // not shown.
            Transform follow = Local<CharacterControl>().VirtualCamera.Follow;
            output.WriteLine($"Main camera at {Camera.main?.transform.position}, following {(follow != null ? follow.name : "nothing")}");
            foreach (EnemieBig rock in Object.FindObjectsOfType<EnemieBig>())
            {
                Slider bar = rock.GetComponentsInChildren<Slider>().FirstOrDefault();
                output.WriteLine($"Rock at {rock.transform.position}: health bar {(bar != null ? bar.value.ToString("F2") : "hidden")}");
            }
            // Clouds are found by the exact name their spawned copies carry.
            foreach (Transform cloud in Object.FindObjectsOfType<Transform>().Where(t => t.name == "Cloud(Clone)"))
            {
                output.WriteLine($"Cloud at {cloud.position}, scale {cloud.localScale.x:F2}");
            }
            Count("CloudPuff(Clone)", "cloud puffs");
            Count("Explosion(Clone)", "explosions");
            Count("Ice(Clone)", "ice bars");
            Count("BatBullet(Clone)", "bat bullets flying");
            Count("RockBullet(Clone)", "rock bullets flying");
            Count("ColliderEffect(Clone)", "hit effects");
        }
        else
        {
            // This branch covers every scene other than GameScene, which in practice is MenuScene.
            VideoPlayer video = Object.FindObjectsOfType<MenuButton>()[0].videoPlayer;
            output.WriteLine($"Story video: {(video.gameObject.activeSelf ? "shown" : "hidden")}, playing {video.isPlaying}, time {video.time:F1}");
            // Every Rigidbody2D in this branch is reported as a meteor.
            foreach (GameObject meteor in Object.FindObjectsOfType<Rigidbody2D>().Select(r => r.gameObject))
            {
                output.WriteLine($"Meteor at {meteor.transform.position}, scale {meteor.transform.localScale.x:F2}, spin {meteor.transform.eulerAngles.z:F0}");
            }
            Transform background = GameObject.Find("Background").transform;
            output.WriteLine($"Background at {background.position}, {background.childCount} sprites");
            foreach (Transform sprite in background)
            {
                output.WriteLine($"  {sprite.GetComponent<SpriteRenderer>().sprite} at {sprite.position}, scale {sprite.localScale.x:F2}");
            }
            player pilot = Object.FindObjectsOfType<player>()[0];
            output.WriteLine($"Player at {pilot.transform.position}, zoom {pilot.background1.GetComponent<Renderer>().material.mainTextureScale}, star zoom {pilot.backgroundstar.GetComponent<Renderer>().material.mainTextureScale}");
            output.WriteLine($"Scroll offset {pilot.background1.GetComponent<Renderer>().material.mainTextureOffset}, follow offset {pilot.background2.GetComponent<Renderer>().material.mainTextureOffset}");
            output.WriteLine("Effects: " + string.Join(", ", Object.FindObjectsOfType<ParticleSystem>(true).Select(p => $"{p.name} {(!p.gameObject.activeInHierarchy ? "inactive" : p.isPlaying ? "playing" : "stopped")} at {p.transform.position} turned {p.transform.eulerAngles}")));
            output.WriteLine($"Random-direction effect turned {GameObject.Find("RandomDirEffect").transform.eulerAngles}");
            Transform view = GameObject.Find("EffectCamera").transform;
            output.WriteLine($"Effect camera at {view.position}, turned {view.eulerAngles}");
            GameObject group = GameObject.Find("EffectGroup");
            // "gone" is printed once no object named EffectGroup can be found any more.
            output.WriteLine("Effect group: " + (group == null ? "gone" : string.Join(", ", group.transform.Cast<Transform>().Select(t => t.name))));
        }
    }

    void Count(string name, string label)
    {
        // Counts live objects with exactly this name, such as the copies named "Explosion(Clone)".
        output.WriteLine($"{label}: {Object.FindObjectsOfType<Transform>().Count(t => t.name == name)}");
    }
}
