using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in and reads commands, one a line, until end of input or Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.Write(Host.Run(line));
        }
    }
}
