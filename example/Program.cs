using System;

/// <summary>
/// The start: reads the typed commands, one a line, from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line))
        {
        }
    }
}
