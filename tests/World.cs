using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is static: one test at a time, each on an empty world and its own saved values.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    // What the game printed: sounds, ads, logs, opened addresses.
    protected readonly StringWriter output = new StringWriter();

    protected World()
    {
        PlayerLoop.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        Console.SetOut(output);
    }

    protected static T Make<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static LevelController level => Game.level;

    // The title scene, then the game scene as the example builds them, in the menu view.
    protected static void OpenGame()
    {
        Game.Open();
        Game.Command("play");
    }

    // The meteor prefab, aimed and instantiated as SpawnObstacules does.
    protected static Meteor Throw(Vector2 from, Vector2 to)
    {
        GameObject prefab = level.spawn.meteors[0];
        Meteor m = prefab.GetComponent<Meteor>();
        m.impulseForce = (to - from).normalized * 8;
        m.level = level;
        m.sound = level.spawn.sound;
        return UnityEngine.Object.Instantiate(prefab, from, Quaternion.identity, level.spawn.transform).GetComponent<Meteor>();
    }

    // A power-up prefab sent at the planet as SpawnObstacules does.
    protected static PowerUp Send(PowerUp.TYPE type, Vector2 from)
    {
        GameObject prefab = level.spawn.powerUps[(int)type];
        PowerUp p = prefab.GetComponent<PowerUp>();
        p.impulseForce = -from.normalized * 8;
        p.planet = level.planet;
        p.sound = level.spawn.sound;
        p.shield = level.shield;
        return UnityEngine.Object.Instantiate(prefab, from, Quaternion.identity, level.spawn.transform).GetComponent<PowerUp>();
    }

    // The planet down to its last life, then a meteor into it from below, away from the shield.
    protected static void Lose()
    {
        level.planet.life = 1;
        Throw(new Vector2(0, -5), new Vector2(0, 0));
        PlayerLoop.Run(1);
    }

    protected static int Count(string text, string part) => text.Split(part).Length - 1;
}
