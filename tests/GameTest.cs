using System;
using System.IO;
using Example;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Each test: the console captured in log, the stand-ins' test-only settings at their defaults, and
    /// the hub scene loaded fresh (PlayerPrefs emptied, Random seeded) by Play.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;
        protected HubScene s;
        protected Commands c;

        protected GameTest()
        {
            Console.SetOut(log);
            ResetSdk();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            ResetSdk();
        }

        static void ResetSdk()
        {
            TJApp.channel = "";
            TJAds.hasAd = false;
            TJAds.bannerShown = false;
            TJIap.paid = false;
            TJCfg.adOpen = false;
            TJGsa.events.Clear();
        }

        /// <summary>Loads the scene, runs setup before the first frame, then lets it start.</summary>
        protected void Play(Action setup = null)
        {
            s = HubScene.Load();
            setup?.Invoke();
            c = new Commands(s, log);
            Run("wait 1.5");
        }

        protected void Run(params string[] lines)
        {
            foreach (var l in lines) c.Run(l);
        }

        protected static bool Active(Component x) => x.gameObject.activeInHierarchy;
    }
}
