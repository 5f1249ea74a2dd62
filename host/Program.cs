/*
 * Feeds each line of standard input to a newly started GameHost until the quit command or the end
 * of input.
 */
using System;

public static class Program
{
    public static void Main()
    {
        GameHost host = GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!host.Run(line)) return;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                // A bad object name or unreadable wait time prints its message and reading goes
                // on.
                Console.WriteLine(e.Message);
            }
        }
        host.Quit();
    }
}
