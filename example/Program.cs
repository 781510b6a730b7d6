using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: builds the scene, then reads one command a line from standard input and
/// prints what came out. The player's data is kept in the folder given as the first argument
/// (savedata by default), so a restart finds it again.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "savedata");
        Console.WriteLine("Player data: " + dataPath);
        Host.Start(dataPath);
        Console.WriteLine("Type 'help' for the commands, 'screen' to look.");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Host.Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        PlayerPrefs.Save();
        if (Engine.quit)
            Console.WriteLine("The game quit.");
    }
}
