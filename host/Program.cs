// The console host: does what the Unity player would (load the first scene, run frames) and reads commands from stdin.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        if (Environment.GetEnvironmentVariable("BAASBOX_URL") == null)
        {
            // ServerUrl in BaasBoxRestHelper reads BAASBOX_URL once, in a static initializer, so
            // the loopback address has to be in place before the first scene can touch that type.
            Environment.SetEnvironmentVariable("BAASBOX_URL", BaasBox.LoopbackServer.Start());
        }
        var platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
        if (!string.IsNullOrEmpty(platform))
        {
            // An unknown platform name makes Enum.Parse throw, which ends the host before any
            // scene loads.
            Application.platform = Enum.Parse<RuntimePlatform>(platform);
        }
        EngineLoop.Start("Init");
        // One second of frames lets the Init scene finish starting up before the first command is
        // read.
        EngineLoop.RunSeconds(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Null separators split on any whitespace, and empty entries are dropped, so blank or
            // space-only lines are skipped.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "click" when words.Length > 1:
                    // Cutting the five letters of "click" from the trimmed line keeps the name's
                    // own spacing, which the not-found message then shows.
                    var button = line.Trim().Substring(5).Trim();
                    var name = button;
                    // "click NAME N": the N-th active object of a repeated name.
                    int nth = 1;
                    // A trailing number counts as the index only when at least three words are
                    // given. So "click Bet 10 1" clicks the first "Bet 10", and "click 100" looks
                    // for a button named "100".
                    if (words.Length > 2 && int.TryParse(words[words.Length - 1], out var n))
                    {
                        name = string.Join(" ", words, 1, words.Length - 2);
                        nth = n;
                    }
                    if (Click(name, nth))
                    {
                        EngineLoop.RunFrames(5);
                    }
                    else
                    {
                        Console.WriteLine("no such button: " + button);
                    }
                    break;
                case "wait" when words.Length > 1:
                    // Malformed input makes float.Parse throw and ends the host.
                    EngineLoop.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.WriteLine(UIHost.Show());
                    break;
                case "simulate" when words.Length > 1:
                    // Enum.TryParse also accepts numbers such as "99" even when no member has that
                    // value, and IsDefined rejects those. Case is ignored.
                    if (!Enum.TryParse<Simulator.SimulatorMode>(words[1], true, out var mode) || !Enum.IsDefined(mode))
                    {
                        Console.WriteLine("no such mode: " + words[1]);
                        break;
                    }
                    int spins = Simulator.runCnt;
                    if (words.Length > 2 && (!int.TryParse(words[2], out spins) || spins < 1))
                    {
                        Console.WriteLine("not a spin count: " + words[2]);
                        break;
                    }
                    // The count is stored, so a later "simulate" without a count reuses it.
                    Simulator.runCnt = spins;
                    Simulator.Run(mode);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        return 0;
    }

    // A script's exception in a click handler is logged, as the player does, and the game goes on.
    private static bool Click(string name, int nth)
    {
        try
        {
            return UIHost.Click(name, nth);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // Returning true keeps the five frames running and suppresses the no-such-button
            // message, because the button was found.
            return true;
        }
    }
}
