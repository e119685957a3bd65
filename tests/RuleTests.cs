/*
 * Checks single rules of the game's parts: the line gradient modes, power-ups, the shock wave,
 * continuing after an expired window, the game-over panel, the record and random spawn positions.
 * Gradient cases run on bare lines built by Line, while most others open the full game through
 * World and steer it with Throw, Send, Lose and commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : World
{
    /// <summary>
    /// Builds a line renderer driven by its own GradientEditor in the given mode and peak alpha,
    /// starting from a new Gradient.
    /// </summary>
    static (GradientEditor, LineRenderer) Line(GradientEditor.GRADIENT_EDITOR_MODE mode, float alpha = 1)
    {
        var line = Make<LineRenderer>();
        var g = line.gameObject.AddComponent<GradientEditor>();
        g.mode = mode;
        g.alpha = alpha;
        g.lines = new[] { line };
        g.g = new Gradient();
        return (g, line);
    }

    static float Alpha(LineRenderer line, float at) => line.colorGradient.Evaluate(at).a;

    [Fact]
    public void GradientModesShapeTheLine()
    {
        var (complete, completeLine) = Line(GradientEditor.GRADIENT_EDITOR_MODE.COMPLETAR_LINHA);
        complete.SetT(0.4f);
        var (partial, partialLine) = Line(GradientEditor.GRADIENT_EDITOR_MODE.COMPLETAR_LINHA, 0.5f);
        partial.SetT(0.8f);
        var (close, closeLine) = Line(GradientEditor.GRADIENT_EDITOR_MODE.FECHAR_LINHA);
        close.pontoOndeFechar = 0.5f;
        close.distanciaDoPonto = 0.1f;
        var (fade, fadeLine) = Line(GradientEditor.GRADIENT_EDITOR_MODE.FADE);
        PlayerLoop.Frame(0.1f);
        fade.StartCoroutine(fade.FadeLine(1, 0, 0.5f));
        PlayerLoop.Run(1);
        // COMPLETAR_LINHA with t 0.4 shows the line up to 0.4 and nothing after. With alpha 0.5
        // and t 0.8, the shown part has alpha 0.5. FECHAR_LINHA at point 0.5 with distance 0.1
        // hides 0.4 to 0.6 and keeps 0.35 and 0.65. FADE from 1 to 0 over 0.5 s leaves the line
        // invisible.
        Assert.Equal(new[] { 1f, 0f }, new[] { Alpha(completeLine, 0.39f), Alpha(completeLine, 0.41f) });
        Assert.Equal(new[] { 0.5f, 0f }, new[] { Alpha(partialLine, 0.7f), Alpha(partialLine, 0.9f) });
        Assert.Equal(new[] { 1f, 0f, 0f, 0f, 1f }, new[] { 0.35f, 0.4f, 0.5f, 0.6f, 0.65f }.Select(t => Alpha(closeLine, t)));
        Assert.Equal(0, Alpha(fadeLine, 0.5f));
        // DesativarDeixarInvisivel makes the line invisible within 0.5 s, checked at 0.2.
        close.DesativarDeixarInvisivel();
        PlayerLoop.Run(0.5f);
        Assert.Equal(0, Alpha(closeLine, 0.2f));
    }

    [Fact]
    public void MoreShieldGrowsTheArcForItsTime()
    {
        OpenGame();
        // Sent from below, away from the shield, the power-up reaches the planet. The size grows
        // from 0.3 by moreShieldAmount and the countdown text changes; after extraSizeTime more,
        // the size is back to 0.3.
        Send(PowerUp.TYPE.MORE_SHIELD, new Vector2(0, -5));
        PlayerLoop.Run(1);
        Assert.Contains("[sound] power-up", output.ToString());
        Assert.Equal(0.3f + level.spawn.powerUps[0].GetComponent<PowerUp>().moreShieldAmount, level.shield.size, 4);
        string count = level.shield.extraSizeTimeTxt.text;
        PlayerLoop.Run(2);
        Assert.NotEqual(count, level.shield.extraSizeTimeTxt.text);
        PlayerLoop.Run(level.shield.extraSizeTime);
        Assert.Equal(0.3f, level.shield.size, 4);
    }

    [Fact]
    public void ShockWaveRingGrowsScoresAndEnds()
    {
        OpenGame();
        Meteor meteor = Throw(new Vector2(3, 3), new Vector2(3, 3));
        Send(PowerUp.TYPE.SHOCK_WAVE, new Vector2(0, -5));
        while (GameObject.Find("Shock Wave") == null) PlayerLoop.Frame(1f / 60);
        Shield ring = GameObject.Find("Shock Wave").GetComponent<Shield>();
        PlayerLoop.Frame(1f / 60);
        Assert.True(ring.radius < 0.1f);
        PlayerLoop.Run(1.5f);
        Assert.True(meteor == null && level.points == 2);
        Assert.Contains("[sound] shock wave", output.ToString());
        PlayerLoop.Run(1.6f);
        Assert.True(ring == null);
    }

    [Fact]
    public void PowerUpsRestoreLifeAndAreStoppedByTheShield()
    {
        OpenGame();
        level.planet.life = 2;
        // REGENERATE_LIFE from below restores all 5 lives. Sent from above, it meets the shield
        // and is destroyed, leaving life at 2.
        Send(PowerUp.TYPE.REGENERATE_LIFE, new Vector2(0, -5));
        PlayerLoop.Run(1);
        Assert.Equal(5, level.planet.life);
        level.planet.life = 2;
        PowerUp blocked = Send(PowerUp.TYPE.REGENERATE_LIFE, new Vector2(0, 5));
        PlayerLoop.Run(1);
        Assert.True(blocked == null && level.planet.life == 2);
    }

    [Fact]
    public void ContinueWorksAgainAfterAnExpiredWindow()
    {
        OpenGame();
        Game.Command("play");
        Lose();
        // The 10 s continue window runs out, and a new game is started, yet continue must work
        // again after the next loss.
        PlayerLoop.Run(10);
        Game.Command("menu");
        Game.Command("play");
        Lose();
        Assert.True(Game.Command("continue"));
        Assert.Equal(LevelController.GAME_STATE.PLAYING, level.state);
    }

    [Fact]
    public void MenuHidesTheGameOverPanel()
    {
        OpenGame();
        Game.Command("play");
        Lose();
        Game.Command("menu");
        Assert.False(level.gameOverUI.activeSelf);
        Game.Command("play");
        Assert.False(level.gameOverUI.activeSelf);
    }

    [Fact]
    public void OnlyABeatenRecordIsNew()
    {
        var data = Make<Database>();
        data.recordTextMenu = Make<Text>();
        data.recordTextGame = Make<Text>();
        // With no record saved even 0 is new; after that, only a score above the saved record
        // counts.
        Assert.True(data.IsNewRecord(0));
        data.SetRecord(5);
        Assert.False(data.IsNewRecord(5));
        Assert.False(data.IsNewRecord(4));
        Assert.True(data.IsNewRecord(6));
    }

    [Fact]
    public void RandomPositionsLieAroundAnOffCentrePlanet()
    {
        var centre = new Vector2(5, -3);
        // Each of 200 draws must lie within radius 1 of the off-centre point, with a small margin
        // for rounding.
        for (int i = 0; i < 200; i++)
            Assert.True((SpawnObstacules.GetRandomPositionAroundPlanet(1, centre) - centre).magnitude <= 1.0001f);
    }

    [Fact]
    public void ImagesFadeToAValue()
    {
        var env = Make<EnvironmentController>();
        RenderSettings.skybox = new Material();
        var image = Make<Image>();
        // Fading an Image to 0.2 over 1 s, run for 1.1 s, ends at 0.2.
        env.FadeTo(0.2f, 1, image);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0.2f, image.color.a, 1);
    }
}
