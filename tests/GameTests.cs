/*
 * Plays the whole game through Game.Open and text commands, as a player would. It then checks the
 * level controller's state, spawner, shield and planet, along with the ads and the saved record.
 * Console output captured by World stands in for sounds, ads and opened addresses, so many checks
 * search the printed text. World's Throw, Send and Lose place meteors and power-ups directly, and
 * PlayerLoop.Run advances time so physics and coroutines act on them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : World
{
    [Fact]
    public void TitlePlayLoadsTheGameAndQuitAsksToQuit()
    {
        // At the title, play loads build index 1 and sets level. A game command such as left is
        // refused there and returns false, while quit sets Application.quitAsked.
        Game.Open();
        Assert.True(Game.Command("play"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(level);
        Game.Open();
        Assert.False(Game.Command("left"));
        Game.Command("quit");
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void GameSceneOpensInTheMenuWithAdsReady()
    {
        // In the menu nothing spawns, and with no saved record both record texts are empty. The
        // banner shows while the other ads object stays hidden, and after one second the skybox
        // has turned.
        OpenGame();
        PlayerLoop.Run(1);
        Assert.Equal(LevelController.GAME_STATE.MENU, level.state);
        Assert.False(level.spawn.canSpawn);
        Assert.Equal("", level.data.recordTextMenu.text + level.data.recordTextGame.text);
        Assert.True(Advertisement.Banner.showing);
        Assert.False(level.ads.CalvilinGamesAds.activeSelf);
        Assert.True(RenderSettings.skybox.GetFloat("_Rotation") > 0);
    }

    [Fact]
    public void StartGameMovesTheCameraAndShowsTheTutorial()
    {
        OpenGame();
        Game.Command("play");
        Assert.Equal(LevelController.GAME_STATE.PLAYING, level.state);
        Assert.Equal("0", level.pointsTxt.text);
        Assert.True(level.spawn.canSpawn && level.continueButton.gameObject.activeSelf);
        // After 3 s the camera has reached the game point and size. The tutorial is fully shown at
        // 5 s and has faded out again by 8 s.
        PlayerLoop.Run(3);
        Assert.Equal(level.gameSize, level.cam.orthographicSize);
        Assert.Equal(0, (level.cam.transform.position - level.cameraPointGame.position).magnitude);
        PlayerLoop.Run(2);
        Assert.Equal(1, level.tutorial.alpha, 3);
        PlayerLoop.Run(3);
        Assert.Equal(0, level.tutorial.alpha);
    }

    [Fact]
    public void ShieldTurnsStopsShrinksAndFacesThePointer()
    {
        OpenGame();
        Transform t = level.shield.transform;
        // Left turns the shield by 30 to 180 degrees in half a second. After stop it holds still,
        // and right then turns it more than 30 degrees below where it rested.
        Game.Command("left");
        PlayerLoop.Run(0.5f);
        float left = t.eulerAngles.z;
        Assert.InRange(left, 30, 180);
        Game.Command("stop");
        PlayerLoop.Run(0.5f);
        float rest = t.eulerAngles.z;
        PlayerLoop.Run(0.5f);
        Assert.Equal(rest, t.eulerAngles.z);
        Game.Command("right");
        PlayerLoop.Run(0.5f);
        Assert.True(t.eulerAngles.z < rest - 30);
        Game.Command("stop");

        // The arc starts at 0.3 and shrinks at 3 per minute: 3 s of play removes 0.15, leaving
        // 0.15. The edge collider and the line then both hold (int)(0.15 * 51) = 7 points.
        level.shield.lessSizePerMinute = -3;
        Game.Command("play");
        PlayerLoop.Run(3);
        Assert.Equal(0.15f, level.shield.size, 3);
        Assert.Equal((int)(0.15f * 51), level.shield.GetComponent<EdgeCollider2D>().points.Length);
        Assert.Equal((int)(0.15f * 51), level.shield.line.positionCount);
        // aim takes screen coordinates, and the point 1080, 960 must turn the shield to 270
        // degrees.
        Assert.True(Game.Command("aim 1080 960"));
        Assert.Equal(270, t.eulerAngles.z, 1);
    }

    [Fact]
    public void SpawnerSendsMeteorsFromItsCircleAtThePlanet()
    {
        OpenGame();
        Game.Command("play");
        // Minutes into a game the meteor rate passes minTime; power-ups still come minTime apart.
        level.spawn.spawnRate = 20;
        PlayerLoop.Run(1);
        Assert.True(Game.Flying().Count(c => c.GetComponent<PowerUp>() != null) < 2);
        Game.Command("menu");
        PlayerLoop.Run(level.spawn.minTime);
        Game.Command("play");
        // The first of its kind on the frame it appears, then its course a frame later: within
        // this far of the planet's centre.
        float Course<T>()
        {
            Transform t = null;
            // If nothing of that kind appears within 25 s of 60 fps frames, t stays null and the
            // test fails.
            for (int i = 0; t == null && i < 25 * 60; i++)
            {
                PlayerLoop.Frame(1f / 60);
                t = Game.Flying().FirstOrDefault(c => c.GetComponent<T>() != null);
            }
            // Each object appears on a circle of radius 7 around the origin, checked to three
            // decimals.
            Assert.Equal(7, t.position.magnitude, 3);
            PlayerLoop.Frame(1f / 60);
            Vector2 v = t.GetComponent<Rigidbody2D>().velocity, p = t.position;
            // The cross product of position and velocity, divided by the speed, is the distance
            // from the planet's centre to the line of flight. Meteors may miss the centre by up to
            // randRadius, while power-ups aim straight at it.
            return Mathf.Abs(p.x * v.y - p.y * v.x) / v.magnitude;
        }
        Assert.True(Course<Meteor>() <= level.spawn.randRadius + 0.01f);
        PlayerLoop.Run(2);
        // Two more seconds of play raise spawnRate above 1.1. Back in the menu, all of the
        // spawner's children are removed, and the next play sets the rate back to 1.
        Assert.True(level.spawn.spawnRate > 1.1f);
        Assert.True(Course<PowerUp>() < 0.01f);
        Game.Command("menu");
        Assert.Equal(0, level.spawn.transform.childCount);
        Game.Command("play");
        Assert.Equal(1, level.spawn.spawnRate, 2);
    }

    [Fact]
    public void MeteorsScoreOnTheShieldHurtThePlanetAndVanishAtTheWall()
    {
        OpenGame();
        // A meteor thrown down from (0, 5) meets the shield and scores 2 points. One thrown up
        // from (0, -5) reaches the planet, leaving 4 lives.
        Throw(new Vector2(0, 5), new Vector2(0, 0));
        PlayerLoop.Run(1);
        Assert.Equal(2, level.points);
        Assert.Equal("2", level.pointsTxt.text);
        Assert.Contains("[sound] meteor hits the shield", output.ToString());
        Throw(new Vector2(0, -5), new Vector2(0, 0));
        PlayerLoop.Run(1);
        Assert.Equal(4, level.planet.life);
        // After one more damage, the planet shows lifesSprites[1].
        level.planet.ReceveDemage(1);
        Assert.Same(level.planet.lifesSprites[1], level.planet.planetSprite.sprite);
        Assert.Contains("[sound] meteor hits the planet", output.ToString());
        // Two meteors fly toward each other along y = -3, and a third flies up from (0, 9).
        // Together they add exactly 2 points and leave the spawner with no children, the upward
        // one among those destroyed.
        Throw(new Vector2(-3, -3), new Vector2(0, -3));
        Throw(new Vector2(3, -3), new Vector2(0, -3));
        Meteor lost = Throw(new Vector2(0, 9), new Vector2(0, 20));
        PlayerLoop.Run(1);
        Assert.Equal(4, level.points);
        Assert.True(lost == null && level.spawn.transform.childCount == 0);
    }

    [Fact]
    public void DestroyedPlanetEndsTheGameAndSavesTheRecord()
    {
        OpenGame();
        Game.Command("play");
        level.spawn.canSpawn = false;
        // With spawning off, the only scoring meteor is this one, worth 2, before Lose ends the
        // planet. So the final score is exactly 2 and becomes the saved record.
        Throw(new Vector2(0, 5), new Vector2(0, 0));
        Lose();
        Assert.Equal(LevelController.GAME_STATE.GAMEOVER, level.state);
        Assert.False(level.planet.gameObject.activeSelf);
        Assert.Contains("[sound] planet explodes", output.ToString());
        Assert.Equal("Score: 2", level.gameOverPoints.text);
        Assert.Equal(2, PlayerPrefs.GetInt("record"));
        Assert.True(level.newRecordTxt.activeInHierarchy && level.continueButton.interactable);
        // The continue button stops being interactable within 10 s.
        PlayerLoop.Run(10);
        Assert.False(level.continueButton.interactable);
    }

    [Fact]
    public void ContinueAfterTheRewardedAdKeepsTheScoreOnce()
    {
        OpenGame();
        Game.Command("play");
        // Continuing shows the rewarded ad, keeps at least the 5 points, restores all 5 lives and
        // spawns again. The button is hidden afterwards, so the second loss gives a plain video ad
        // and no continue.
        level.points = 5;
        Lose();
        Game.Command("continue");
        Assert.Contains("[ad] rewardedVideo shown", output.ToString());
        Assert.Equal(LevelController.GAME_STATE.PLAYING, level.state);
        Assert.True(level.points >= 5 && level.planet.life == 5 && level.spawn.canSpawn);
        Assert.False(level.continueButton.gameObject.activeInHierarchy);
        Lose();
        Assert.Contains("[ad] video shown", output.ToString());
        Assert.False(level.continueButton.gameObject.activeInHierarchy);
    }

    [Fact]
    public void MenuPlaysAVideoAdEveryOtherGame()
    {
        OpenGame();
        Game.Command("play");
        Game.Command("menu");
        // Count splits on the phrase, so each showing adds one: none after the first game, one
        // after the second.
        Assert.Equal(0, Count(output.ToString(), "[ad] video shown"));
        Game.Command("play");
        Game.Command("menu");
        Assert.Equal(1, Count(output.ToString(), "[ad] video shown"));
        Assert.Equal(LevelController.GAME_STATE.MENU, level.state);
    }

    [Fact]
    public void RecordOutlivesTheSceneUntilCleared()
    {
        OpenGame();
        // The record lives in PlayerPrefs, which this world keeps in a file, so reloading scene 1
        // keeps it and both texts read it after one frame. clear then deletes every saved key,
        // noAds included.
        level.data.SetRecord(7);
        SceneManager.LoadScene(1);
        PlayerLoop.Frame(1f / 60);
        Assert.Equal("record: 7", level.data.recordTextMenu.text);
        Assert.Equal("record: 7", level.data.recordTextGame.text);
        PlayerPrefs.SetInt("noAds", 1);
        Game.Command("clear");
        Assert.False(PlayerPrefs.HasKey("record") || PlayerPrefs.HasKey("noAds"));
    }

    [Fact]
    public void BuyingNoAdsHidesThemAndContinuesWithoutAnAd()
    {
        OpenGame();
        // After BuyNoAds the banner and the other ads object go, the continue button's last child
        // is hidden, and removeAds is gone within 0.6 s. Continue then works without any rewarded
        // ad.
        level.ads.BuyNoAds();
        Assert.False(Advertisement.Banner.showing || level.ads.CalvilinGamesAds.activeSelf);
        Transform button = level.continueButton.transform;
        Assert.False(button.GetChild(button.childCount - 1).gameObject.activeSelf);
        PlayerLoop.Run(0.6f);
        Assert.False(level.ads.removeAds.gameObject.activeSelf);
        Game.Command("play");
        Lose();
        Game.Command("continue");
        Assert.Equal(LevelController.GAME_STATE.PLAYING, level.state);
        Assert.DoesNotContain("[ad] rewardedVideo", output.ToString());
        Game.Command("page");
        Assert.Contains("[open] https://play.google.com/store/apps/developer?id=", output.ToString());

        // PlayerLoop.Reset leaves PlayerPrefs.path unchanged, so the reopened game reads the same
        // saved purchase and shows no ads.
        PlayerLoop.Reset();
        OpenGame();
        Assert.False(Advertisement.Banner.showing || level.ads.CalvilinGamesAds.activeSelf || level.ads.removeAds.gameObject.activeSelf);
    }
}
