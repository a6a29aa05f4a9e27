using System.IO;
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

    protected static LevelManager Level
    {
        get { return GameObject.Find("LevelManager").GetComponent<LevelManager>(); }
    }
}
