using System;
using System.Text;

/// <summary>
/// Plays the game from standard input: tap, wait and show, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot.Start(Environment.GetEnvironmentVariable(Boot.PrefsSetting) ?? "PlayerPrefs.txt");
        Console.Write(Commands.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
        }
        UnityEngine.PlayerPrefs.Save();
    }
}
