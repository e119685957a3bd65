// Stand-in for the Unity engine, not the engine: saved values, scenes, the application, the log,
// and a plain stand-in for the ad service (no ads are fetched or shown; each one prints a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    public static class Application
    {
        // Host side: set once the game asks to quit.
        public static bool quitAsked;

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

        public static void Quit()
        {
            quitAsked = true;
            Console.WriteLine("[quit]");
        }
    }

    // Whole numbers kept in a file, so they survive a restart.
    public static class PlayerPrefs
    {
        // Host side: the file.
        public static string path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Save(Dictionary<string, int> values) => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static int GetInt(string key) => Load().TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            var values = Load();
            values[key] = value;
            Save(values);
        }

        public static void DeleteAll() => Save(new Dictionary<string, int>());
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int active;

        // Host side: what builds the scene of that build index.
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // Destroys the current scene's objects and builds the other.
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.Clear();
            active = sceneBuildIndex;
            scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished }

    public class PlacementContent
    {
        internal string id;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show() => Console.WriteLine("[ad] " + id + " shown");

        public void Show(Action<ShowResult> finished)
        {
            Show();
            finished(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Console.WriteLine("[ad] initialised");
        }

        public static bool IsReady(string placementId) => initialized;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent { id = placementId };
    }
}

namespace UnityEngine.Advertisements
{
    public enum BannerPosition { BOTTOM_CENTER }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => Monetization.Monetization.initialized;

        public static class Banner
        {
            // Host side: whether the banner is on the screen.
            public static bool showing;
            public static bool isLoaded { get; internal set; }

            public static void SetPosition(BannerPosition position) { }

            public static void Show(string placementId)
            {
                isLoaded = showing = true;
                Console.WriteLine("[ad] banner " + placementId + " shown");
            }

            public static void Hide(bool destroy)
            {
                showing = false;
                Console.WriteLine("[ad] banner hidden");
            }
        }
    }
}
