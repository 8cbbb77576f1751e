// The start: `dotnet run --project example [data folder]`, then one command a line (see README.md).
// End of input quits the game, which writes its PlayerPrefs.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sword-and-dragon");
        Host.Start(data);
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        if (!Host.Quit)
        {
            Application.Quit();
        }
    }
}
