// The start: does the Unity player's part. It builds the scenes' objects, steps frames of 1/30 s and
// turns typed commands (standard input) into touches, keys and GUI clicks. See README.md for the commands.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument is the save folder; without one, "save" under the current directory
        // is used.
        string saveFolder = 0 < args.Length ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        HostShell.Start(saveFolder);
        Console.WriteLine("Scene_Main started; saves in " + saveFolder + ". Commands: press, tap, pinch, three, drag, key, gui, wait, show, quit.");

        string line;
        // ReadLine returns null at the end of input, so a piped script ends the program without
        // quit.
        while (null != (line = Console.ReadLine()))
        {
            string output;
            try
            {
                // Only FormatException, from bad numbers, is caught; its message is printed and
                // the loop goes on.
                output = HostShell.Execute(line);
            }
            catch (FormatException e)
            {
                output = e.Message;
            }
            if (0 < output.Length)
            {
                Console.WriteLine(output);
            }
            if (HostShell.s_Finished)
            {
                break;
            }
        }
    }
}
