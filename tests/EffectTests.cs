/*
 * Runs the effect, environment, spawn and sound-settings behaviours under the stub player loop and
 * checks what they leave after set spans of time. Each test builds bare objects with World's Make,
 * advances time with PlayerLoop.Run or Frame, then reads transforms, colours, the skybox rotation
 * or the mixer. World's constructor resets PlayerLoop and points PlayerPrefs at a fresh file
 * before each test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class EffectTests : World
{
    [Fact]
    public void AutoDestructRemovesOrDeactivatesAFinishedEffect()
    {
        // Both settings run in one test, each on a new effect. The effect must still be active
        // after 0.9 s and finished by 1.6 s. With OnlyDeactivate it stays as an inactive object;
        // otherwise it is destroyed and compares equal to null.
        foreach (bool onlyDeactivate in new[] { false, true })
        {
            var effect = Make<ParticleSystem>();
            effect.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
            PlayerLoop.Run(0.9f);
            Assert.True(effect.gameObject != null && effect.gameObject.activeSelf);
            PlayerLoop.Run(0.7f);
            Assert.Equal(onlyDeactivate, effect.gameObject != null);
            if (onlyDeactivate) Assert.False(effect.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AutoStopStopsTheLoopAndItsTranslate()
    {
        var effect = Make<ParticleSystem>();
        // A duration of 100 keeps the particle system alive on its own, so only the 1 s
        // effectDuration can stop it between 0.9 s and 1.1 s. The translate component on the same
        // object must be disabled at that same moment.
        effect.duration = 100;
        effect.gameObject.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1;
        var move = effect.gameObject.AddComponent<CFX_Demo_Translate>();
        PlayerLoop.Run(0.9f);
        Assert.True(effect.IsAlive(true) && move.enabled);
        PlayerLoop.Run(0.2f);
        Assert.False(effect.IsAlive(true) || move.enabled);
    }

    [Fact]
    public void AutoRotateTurnsByDegreesPerSecond()
    {
        var spin = Make<CFX_AutoRotate>();
        spin.rotation = new Vector3(0, 0, 45);
        PlayerLoop.Run(1);
        // 45 degrees per second for one second gives 45, checked to one decimal place.
        Assert.Equal(45, spin.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void RandomDirStartsWithinItsRange()
    {
        var dir = Make<CFX_Demo_RandomDir>();
        dir.max = new Vector3(0, 0, 90);
        // A single frame must already set the angle. With max (0, 0, 90), only z may vary, so x
        // plus y stays 0.
        PlayerLoop.Frame(0.1f);
        Vector3 e = dir.transform.eulerAngles;
        Assert.InRange(e.z, 0, 90.01f);
        Assert.Equal(0, e.x + e.y, 2);
    }

    [Fact]
    public void RandomDirectionTranslateMovesAtSpeedAndFalls()
    {
        var free = Make<CFX_Demo_RandomDirectionTranslate>();
        free.axis = new Vector3(1, 1, 1);
        free.speed = 2;
        var falling = Make<CFX_Demo_RandomDirectionTranslate>();
        falling.axis = Vector3.zero;
        falling.baseDir = new Vector3(1, 0, 0);
        falling.gravity = true;
        falling.speed = 2;
        PlayerLoop.Run(1);
        Vector3 p = free.transform.position;
        // With axis (1, 1, 1) the free object may head any way, yet at speed 2 for one second it
        // ends 2 units from the origin with no negative component. The falling one has a fixed x
        // direction, moves 2 along x and ends 9.81 below its start.
        Assert.Equal(2, p.magnitude, 2);
        Assert.True(p.x >= 0 && p.y >= 0 && p.z >= 0);
        Assert.Equal(2, falling.transform.position.x, 2);
        Assert.Equal(-9.81f, falling.transform.position.y, 2);
    }

    [Fact]
    public void TranslateMovesAlongItsTurnedLocalAxis()
    {
        var move = Make<CFX_Demo_Translate>();
        move.rotation = new Vector3(0, 0, 1);
        move.axis = new Vector3(1, 0, 0);
        move.speed = 3;
        PlayerLoop.Run(1);
        // Over one second the object turns only about one degree, so the expected point is 3 units
        // along its final angle, within two decimal places.
        float a = move.transform.localEulerAngles.z * Mathf.Deg2Rad;
        Assert.Equal(3 * Mathf.Cos(a), move.transform.position.x, 2);
        Assert.Equal(3 * Mathf.Sin(a), move.transform.position.y, 2);
    }

    [Fact]
    public void RotateCameraCirclesItsCentreUntilPausedForAll()
    {
        var cam = Make<CFX_Demo_RotateCamera>();
        cam.rotationCenter = new GameObject("centre").transform;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.speed = 90;
        PlayerLoop.Run(1);
        // At 90 degrees per second, one second is a quarter turn about the centre at the origin,
        // taking the camera from z = -10 to x = -10. With the static rotating flag off, another
        // second leaves it there. The flag is set back before the assert because it is static and
        // would carry into later tests.
        Assert.Equal(-10, cam.transform.position.x, 2);
        CFX_Demo_RotateCamera.rotating = false;
        PlayerLoop.Run(1);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(-10, cam.transform.position.x, 2);
    }

    [Fact]
    public void EnvironmentTurnsTheSkyFadesAndFormatsTime()
    {
        RenderSettings.skybox = new Material();
        var env = Make<EnvironmentController>();
        env.SkyboxRotationVelocity = 2;
        var sprite = Make<SpriteRenderer>();
        env.FadeTo(0, 1, sprite);
        PlayerLoop.Run(0.5f);
        // Fading alpha from 1 to 0 over 1 s is near half after 0.5 s. A rotation velocity of 2
        // gives a skybox _Rotation of 2 after the full second.
        Assert.Equal(0.5f, sprite.color.a, 1);
        PlayerLoop.Run(0.5f);
        Assert.Equal(2, RenderSettings.skybox.GetFloat("_Rotation"), 2);
        Assert.True(sprite.color.a < 0.05f);
        // 3725 s is 1 h, 2 min and 5 s. Each part carries a trailing space, and 59 s shows no
        // hours or minutes.
        Assert.Equal("1h 2min 5s ", EnvironmentController.timeString(3725));
        Assert.Equal("59s ", EnvironmentController.timeString(59));
    }

    [Fact]
    public void SpawnOnCollisionOnlyForListedTags()
    {
        var target = Make<CircleCollider2D>("target");
        var spawner = target.gameObject.AddComponent<SpawnPrefabOnCollision>();
        spawner.prefab = new GameObject("spark") { isPrefab = true };
        spawner.colliderTag = new List<string> { "obstacule" };
        // Each body starts 3 units to the right of the target at the origin, moving left at 6 per
        // second, so it reaches the target within the one-second run. Only the obstacule tag is
        // listed, so only that body makes a spark.
        foreach (string tag in new[] { "powerUp", "obstacule" })
        {
            var body = Make<Rigidbody2D>(tag);
            body.tag = tag;
            body.gameObject.AddComponent<CircleCollider2D>();
            body.transform.position = new Vector3(3, 0);
            body.velocity = new Vector2(-6, 0);
            PlayerLoop.Run(1);
            Assert.Equal(tag == "obstacule", GameObject.Find("spark") != null);
        }
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibels()
    {
        var settings = Make<SoundsSettings>();
        settings.mixer = new AudioMixer();
        settings.SetMusicVolume(0.5f);
        settings.SetEffectscVolume(0);
        settings.mixer.GetFloat("music", out float music);
        settings.mixer.GetFloat("effects", out float effects);
        // A slider value of 0.5 sets -40 on the music parameter, and 0 sets -80 on the effects
        // parameter.
        Assert.Equal(-40, music);
        Assert.Equal(-80, effects);
    }
}
