// The start: what Unity does for this game — load the main scene, run its frames in real time; the log shows what opens.
// Options (see README): --prefs FILE (PlayerPrefs file, default playerprefs.json), --ads, --chinese, --seconds N (0: until Ctrl+C).
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "playerprefs.json";
            bool ads = false, chinese = false;
            double seconds = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // A flag given without its value falls through to the usage message and exit
                    // code 2. A --seconds value that is not a number makes double.Parse throw.
                    case "--prefs" when i + 1 < args.Length: prefs = args[++i]; break;
                    case "--ads": ads = true; break;
                    case "--chinese": chinese = true; break;
                    case "--seconds" when i + 1 < args.Length: seconds = double.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    default:
                        Console.Error.WriteLine("usage: Host [--prefs FILE] [--ads] [--chinese] [--seconds N]");
                        return 2;
                }
            }

            bool stop = false;
            // Cancelling the event keeps the process alive, so the loop below ends on its own and
            // Main returns 0.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop = true; };
            PlayerPrefs.FilePath = prefs;
            DralaTix.Core.UIManager ui = MainScene.Build(ads, chinese).UIMGR;
            GameObject shown = null;
            DateTime end = DateTime.Now.AddSeconds(seconds);
            StandIn.RunRealTime(() =>
            {
                if (ui.CurController != shown)
                {
                    shown = ui.CurController;
                    // Logged only when the current screen changes, with the clone suffix dropped
                    // from the name.
                    Debug.Log("[host] screen: " + (shown == null ? "none" : shown.name.Replace("(Clone)", "")));
                }
                // A seconds value of 0 or less runs until Ctrl+C.
                return !stop && (seconds <= 0 || DateTime.Now < end);
            });
            return 0;
        }
    }
}
