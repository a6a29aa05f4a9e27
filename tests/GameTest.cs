using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's host, whose scene builders and typed commands drive each test.
/// </summary>
public abstract class GameTest
{
    protected StringWriter log = new StringWriter();
    protected Host host;

    protected GameTest()
    {
        host = new Host(log);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Run(line);
        }
    }

    protected void Play()
    {
        Run("click play", "wait 0.1");
    }

    // Piece type N, made on the local pad by its select button, moved to (x, y) for a team.
    protected Character Piece(int type, int team, float x, float y, int stage = 0)
    {
        Run("click select " + type);
        Character piece = Host.Local<CharacterControl>().selectedcharacter.GetComponent<Character>();
        piece.team = team;
        piece.stage = stage;
        Move(piece, x, y);
        return piece;
    }

    protected static void Move(Component c, float x, float y)
    {
        c.transform.position = new Vector3(x, y, 0);
    }

    protected static GameObject[] Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();
    }

    protected static LevelManager Level
    {
        get { return GameObject.Find("LevelManager").GetComponent<LevelManager>(); }
    }
}
