using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is static: one test at a time, each on an empty world and its own saved values.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    protected World()
    {
        PlayerLoop.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
    }

    protected static T Make<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();
}
