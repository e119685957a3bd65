// The engine's part for the game, with no engine here: builds the scenes that Unity would load,
// registers them by build index, drives the stand-in's player loop, turns typed commands into the
// buttons and sliders a player uses, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Printed whenever Command rejects a line; the part before each colon names the scene that
    /// accepts those commands.
    /// </summary>
    const string Usage = "usage: title: play | quit; game: play | left | right | stop | aim X Y | continue | menu | music V | effects V | clear | page; both: wait S";

    /// <summary>
    /// Set by the scene builders below: menu in Title, and level and volume in Level. Command and
    /// Status read them, so the game commands need Level to have run.
    /// </summary>
    public static MainMenu menu;
    public static LevelController level;
    public static SoundsSettings volume;

    public static void Main()
    {
        Open();
        Console.WriteLine(Status());
        // The quit flag is tested before each read, so once it is set the loop ends without
        // waiting for another line; end of input, where ReadLine gives null, also ends it.
        for (string line; !Application.quitAsked && (line = Console.ReadLine()) != null;)
        {
            if (!Command(line)) Console.WriteLine(Usage);
            Console.WriteLine(Status());
        }
    }

    // Registers the scenes in build order and opens the first.
    public static void Open()
    {
        // The title scene must be index 0, because the title property tests for build index 0.
        SceneManager.AddScene(0, Title);
        SceneManager.AddScene(1, Level);
        SceneManager.LoadScene(0);
        PlayerLoop.Frame(1f / 60);
    }

    static bool title => SceneManager.GetActiveScene().buildIndex == 0;

    // Presses what the command names and runs that frame; false for an unknown or malformed one.
    public static bool Command(string line)
    {
        // Runs of spaces count as one separator; a blank line gives no words, so c is empty below
        // and matches nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each argument becomes a float read with the invariant culture, or NaN if it does not
        // parse, so n.Length counts arguments and NaN marks a bad one: "music 0.5" gives [0.5],
        // "music half" gives [NaN].
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        string c = w.Length == 0 ? "" : w[0];
        // plain means a lone word in the game scene; number means exactly one argument, and that
        // it parsed.
        bool plain = w.Length == 1 && !title, number = n.Length == 1 && !float.IsNaN(n[0]);
        // The first match wins: wait in either scene with seconds not below 0, then a lone title
        // word, then game commands with numbers, then lone game words. "play 2" on the title
        // passes none of these, and "music 1.5" fails its 0 to 1 check and falls to null. aim
        // takes screen pixels, so "aim 540 960" is the centre of the 1080 by 1920 screen.
        Action act =
            c == "wait" && number && n[0] >= 0 ? () => PlayerLoop.Run(n[0])
            : title && w.Length == 1 ? (c == "play" ? menu.PlayGame : c == "quit" ? menu.QuitGame : null)
            : c == "aim" && !title && n.Length == 2 && !n.Any(float.IsNaN) ? () => { Input.mousePosition = new Vector3(n[0], n[1]); level.shield.LookAt2d(); }
            : c == "music" && !title && number && n[0] >= 0 && n[0] <= 1 ? () => volume.SetMusicVolume(n[0])
            : c == "effects" && !title && number && n[0] >= 0 && n[0] <= 1 ? () => volume.SetEffectscVolume(n[0])
            : !plain ? null
            : c switch
            {
                "play" => level.StartGame,
                "left" => level.shield.StartMoveLeft,
                "right" => level.shield.StartMoveRight,
                "stop" => () => { level.shield.StopMovingLeft(); level.shield.StopMovingRight(); },
                "continue" => Continue,
                "menu" => level.GoToMenu,
                "clear" => level.data.ClearPlayerPrefes,
                "page" => level.ads.OpenCalvilinPage,
                _ => null,
            };
        if (act == null) return false;
        act();
        // Each accepted command except wait is followed by one 1/60 s frame, so its effect shows
        // in the status. wait has already run its own frames ("wait 0.5" rounds to 30 of them),
        // and no frame follows a quit request.
        if (c != "wait" && !Application.quitAsked) PlayerLoop.Frame(1f / 60);
        return true;
    }

    /// <summary>
    /// Presses the continue button only as a player could: it must be active along with all its
    /// parents and interactable, and the press calls the ads object's ShowRewardedVideo. Otherwise
    /// nothing changes, though Command still accepts the line and runs a frame.
    /// </summary>
    static void Continue()
    {
        Button b = level.continueButton;
        if (b.gameObject.activeInHierarchy && b.interactable) level.ads.ShowRewardedVideo();
        else Console.WriteLine("the continue button is not there to press");
    }

    public static string Status()
    {
        // Reads, for example, "[game t=12.3s]"; the title scene shows only this header.
        string head = $"[{(title ? "title" : "game")} t={Time.time:F1}s]";
        if (title) return head;
        Shield s = level.shield;
        Planet p = level.planet;
        Button b = level.continueButton;
        // Meteors and power-ups are told apart by component, so a child with neither counts as
        // neither.
        List<Transform> flying = Flying();
        // "destroyed" shows once the planet's own object is inactive. New Record and the continue
        // button sit under the game over UI, so activeInHierarchy hides them along with it.
        // continue reads "shown" when the button is visible but not interactable.
        return $"{head} {level.state} | points {level.pointsTxt.text} | life {p.life}/{p.maxLife}{(p.gameObject.activeSelf ? "" : " destroyed")}"
            + $" | shield {s.size:F2} at {s.transform.eulerAngles.z:F0} deg | meteors {flying.Count(t => t.GetComponent<Meteor>() != null)}"
            + $" power-ups {flying.Count(t => t.GetComponent<PowerUp>() != null)} | record \"{level.data.recordTextMenu.text}\" \"{level.data.recordTextGame.text}\""
            + $" | game over: {(level.gameOverUI.activeSelf ? level.gameOverPoints.text : "hidden")}{(level.newRecordTxt.activeInHierarchy ? ", new record" : "")}"
            + $" | continue: {(!b.gameObject.activeInHierarchy ? "hidden" : b.interactable ? "interactable" : "shown")}";
    }

    // What the spawner has in flight.
    public static List<Transform> Flying() => Enumerable.Range(0, level.spawn.transform.childCount).Select(level.spawn.transform.GetChild).ToList();

    static void Title() => menu = Make("Menu").AddComponent<MainMenu>();

    // The game scene: every object the scripts reference, with the fields they read set.
    static void Level()
    {
        // Tagged MainCamera so Camera.main finds it. Its z of -10 is shared with the camera points
        // below, which differ only in y (-3, 0, 2).
        Camera cam = Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        RenderSettings.skybox = new Material();
        Make("Environment").AddComponent<EnvironmentController>();
        volume = Make("Sound Settings").AddComponent<SoundsSettings>();
        volume.mixer = new AudioMixer();
        SoundController sound = Make("AudioController").AddComponent<SoundController>();
        // Each sound source is a child of AudioController, and its name is what a play prints, for
        // example "[sound] music".
        AudioSource Sound(string name) => Add<AudioSource>(name, sound.transform);
        sound.meteorColision = new[] { Sound("meteor hits the shield") };
        sound.meteorColisionEarh = new[] { Sound("meteor hits the planet") };
        sound.planetExplosion = Sound("planet explodes");
        sound.music = Sound("music");
        sound.shockWave = Sound("shock wave");
        sound.powerUp = Sound("power-up");

        level = Make("Level").AddComponent<LevelController>();
        level.cam = cam;
        level.cameraPointMenu = Point("menu point", -3);
        level.cameraPointGame = Point("game point", 0);
        level.cameraPointGameOver = Point("game over point", 2);
        level.menuSize = 5;
        level.gameSize = 8;
        // Both UI roots start inactive, which hides everything made under them.
        level.gameUI = Make("Game UI", active: false);
        level.pointsTxt = Add<Text>("Points", level.gameUI.transform);
        level.gameOverUI = Make("Game Over UI", active: false);
        level.gameOverPoints = Add<Text>("Score", level.gameOverUI.transform);
        level.newRecordTxt = Make("New Record", level.gameOverUI.transform, active: false);
        Image continueImage = Add<Image>("Continue", level.gameOverUI.transform);
        // The same Button is handed to the ads object below, so both read one interactable flag.
        level.continueButton = continueImage.gameObject.AddComponent<Button>();
        Make("Ad Icon", continueImage.transform);
        level.tutorial = Add<CanvasGroup>("Tutorial");
        level.tutorial.alpha = 0;

        Database data = level.data = Make("Database").AddComponent<Database>();
        data.recordTextMenu = Add<Text>("Menu Record");
        data.recordTextGame = Add<Text>("Game Record", level.gameUI.transform);
        UnityAdsScript ads = level.ads = Make("Ads").AddComponent<UnityAdsScript>();
        ads.CalvilinGamesAds = Make("House Ad");
        ads.continueButton = level.continueButton;
        ads.removeAds = Add<Button>("Remove Ads");
        ads.level = level;

        // Prefabs: assets outside the scene, copied by Instantiate.
        GameObject particles = Make("Particles", prefab: true);
        // One particles prefab serves the meteor, the planet and the planet's collision spawner.
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<CFX_AutoDestructShuriken>();
        // The obstacule tag is the one listed by the planet's collision spawner.
        Meteor meteor = Body<Meteor>("Meteor", "obstacule");
        meteor.damage = 1;
        meteor.destructionParticles = particles;
        GameObject Power(PowerUp.TYPE type)
        {
            PowerUp p = Body<PowerUp>(type.ToString(), "powerUp");
            p.type = type;
            return p.gameObject;
        }
        // The shock wave is a prefab Shield ring of size 1 and radius 0 with a line, tagged shock;
        // its ShockWave and GradientEditor are given that same ring and its line.
        Shield ring = Arc(Make("Shock Wave", tag: "shock", prefab: true), 1, 0, true);
        ShockWave wave = ring.gameObject.AddComponent<ShockWave>();
        wave.shiled = ring;
        wave.velocity = 4;
        wave.lifeTime = 3;
        GradientEditor fade = ring.gameObject.AddComponent<GradientEditor>();
        fade.mode = GradientEditor.GRADIENT_EDITOR_MODE.FADE;
        fade.lines = new[] { ring.GetComponent<LineRenderer>() };
        fade.g = new Gradient();

        Planet planet = level.planet = Make("Planet", tag: "planet").AddComponent<Planet>();
        planet.gameObject.AddComponent<CircleCollider2D>().radius = 1;
        planet.lifesSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        planet.planetSprite = Add<SpriteRenderer>("Planet Sprite", planet.transform);
        planet.planetRotationSpeed = 10;
        planet.destructionParticles = particles;
        planet.shockWave = ring.gameObject;
        planet.sound = sound;
        planet.level = level;
        SpawnPrefabOnCollision hits = planet.gameObject.AddComponent<SpawnPrefabOnCollision>();
        hits.prefab = particles;
        hits.colliderTag = new List<string> { "obstacule" };

        // Size 0.3 lies within the 0.15 to 0.6 limits set next, and its radius of 1.6 is outside
        // the planet's collider radius of 1.
        Shield shield = level.shield = Arc(Make("Shield", tag: "shield"), 0.3f, 1.6f, true);
        shield.minSize = 0.15f;
        shield.maxSize = 0.6f;
        shield.playable = true;
        shield.rotationSpeed = 180;
        shield.extraSizeTime = 5;
        shield.extraSizeTimeTxt = Add<Text>("Shield Time", level.gameUI.transform);
        shield.level = level;
        // The wall is a radius 10 arc with a collider and no line, and no field keeps it; the
        // spawner's radius of 7 lies between it and the shield's 1.6.
        Arc(Make("Wall", tag: "wall"), 1, 10, false);

        SpawnObstacules spawn = level.spawn = Make("Spawner").AddComponent<SpawnObstacules>();
        spawn.radius = 7;
        spawn.canSpawn = false;
        spawn.meteors = new[] { meteor.gameObject };
        spawn.powerUps = new[] { Power(PowerUp.TYPE.MORE_SHIELD), Power(PowerUp.TYPE.SHOCK_WAVE), Power(PowerUp.TYPE.REGENERATE_LIFE) };
        spawn.planet = planet;
        spawn.shield = shield;
        spawn.sound = sound;
        spawn.level = level;
    }

    /// <summary>
    /// prefab marks an asset kept out of the scene, so the player loop runs none of its behaviours;
    /// Instantiate's copies are not marked and do run.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true, bool prefab = false)
    {
        var g = new GameObject(name) { tag = tag, isPrefab = prefab };
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Transform Point(string name, float y)
    {
        Transform t = Make(name).transform;
        t.position = new Vector3(0, y, -10);
        return t;
    }

    static T Body<T>(string name, string tag) where T : MonoBehaviour, new()
    {
        GameObject g = Make(name, tag: tag, prefab: true);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<CircleCollider2D>().radius = 0.3f;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Builds the shape shared by the shield, the wall and the shock wave: an optional
    /// LineRenderer, always an EdgeCollider2D, then a Shield with its size and radius set.
    /// </summary>
    static Shield Arc(GameObject g, float size, float radius, bool line)
    {
        if (line) g.AddComponent<LineRenderer>();
        g.AddComponent<EdgeCollider2D>();
        Shield s = g.AddComponent<Shield>();
        s.size = size;
        s.radius = radius;
        return s;
    }
}
