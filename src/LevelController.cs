/*
 * Runs the menu, play and game-over cycle, switching state, UI panels, spawning, cursor
 * visibility, planet and shield between phases. StartGame, GameOver, Continue and GoToMenu each
 * start tweens of camera position and orthographic size that follow a smootherstep curve. Points
 * arrive through DestroiedMeteor and are compared with the Database on game over. playCount and
 * whether the continue button is visible decide when ShowVideoAds is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    [Header("Game state")]
    public GAME_STATE state;
    public enum GAME_STATE
    {
        MENU, PLAYING, GAMEOVER
    }

    public float initialSpawnRate = 1f;

    [Header("UI")]
    public GameObject gameUI;
    public Text pointsTxt;

    [Header("Game over UI")]
    public GameObject gameOverUI;
    public Text gameOverPoints;

    [Header("Earth and shield")]
    public Planet planet;
    public Shield shield;

    [Header("Numbers")]
    public int points;
    public float multiplayer;
    public float streak = 0;

    [Header("Spawn")]
	public SpawnObstacules spawn;

    [Header("Camera")]
    public Camera cam;
    public Transform cameraPointMenu;
    public Transform cameraPointGame;
    public Transform cameraPointGameOver;
    public float menuSize;
    public float gameSize;

    [Header("Record")]
    public Database data;
    public GameObject newRecordTxt;

    [Header("Tutorial")]
    public CanvasGroup tutorial;

    [Header("Ads")]
    public UnityAdsScript ads;
    public Button continueButton;

    /// <summary>
    /// Incremented by each StartGame and Continue. GoToMenu shows an ad when the count is even.
    /// </summary>
    public float playCount;

    // Use this for initialization
    void Start()
    {
        
        cam.transform.position = cameraPointMenu.position;

        spawn.canSpawn = false;
        state = GAME_STATE.MENU;

        cam.orthographicSize = menuSize;

        playCount = 0;
    }

    public void StartGame()
    {
        continueButton.gameObject.SetActive(true);

        spawn.ResetVariables();
        Cursor.visible = false;
        planet.ResetPlanet();
        spawn.ClearSpawn();
        shield.ResetShield();
        if (!planet.gameObject.activeInHierarchy) planet.gameObject.SetActive(true);

        StartCoroutine(SmoothLerp(cam.transform, cameraPointGame, 3f));
        StartCoroutine(SmoothLerpCamera(cam.orthographicSize, gameSize, 3f));
        StartCoroutine(SmoothLerpTutorial(4f));

        //points
        points = 0;
        pointsTxt.text = "" + 0;

        gameUI.SetActive(true);
        state = GAME_STATE.PLAYING;
        spawn.canSpawn = true;

        playCount++;
    }

    public void GameOver()
    {
        newRecordTxt.SetActive(false);

        Cursor.visible = true;
        spawn.canSpawn = false;
        gameUI.SetActive(false);

        gameOverPoints.text = "Score: " + points;
        gameOverUI.SetActive(true);

        // A hidden continue button means Continue was already used in this run, so an ad plays
        // now. An even playCount is bumped to odd, so the following GoToMenu, which plays an ad on
        // even counts, does not play another.
        if (!continueButton.gameObject.activeInHierarchy)
        {
            if (playCount % 2 == 0) playCount++;
            ads.ShowVideoAds();
        }

        // IsNewRecord is strict, so tying the record neither saves it nor shows newRecordTxt.
        if (data.IsNewRecord(points))
        {
            data.SetRecord(points);
            newRecordTxt.SetActive(true);
        }

        StartCoroutine(SmoothLerp(cam.transform, cameraPointGameOver, 3f));
        StartCoroutine(SmoothLerpCamera(cam.orthographicSize, menuSize, 3f));

        StartCoroutine(ads.StartContinueCountDown(10f));

        state = GAME_STATE.GAMEOVER;
    }

    public void GoToMenu()
    {
        Cursor.visible = true;
        gameUI.SetActive(false);
        gameOverUI.SetActive(false);
        state = GAME_STATE.MENU;

        StartCoroutine(SmoothLerp(cam.transform, cameraPointMenu, 2f));
        StartCoroutine(SmoothLerpCamera(cam.orthographicSize, menuSize, 3f));

        // An even count triggers an ad. For example, one StartGame (1) followed by one Continue
        // (2) makes the return to the menu show one.
        if (playCount % 2 == 0)
        {
            ads.ShowVideoAds();
        }
       

        planet.gameObject.SetActive(true);
        shield.ResetShield();
        planet.ResetPlanet();
        spawn.ClearSpawn();
    }

    /// <summary>
    /// Resumes the same run: points are kept, while spawned objects are cleared and the planet and
    /// shield are reset.
    /// </summary>
    public void Continue()
    {
        Cursor.visible = false;
        spawn.ClearSpawn();
        shield.ResetShield();
        planet.ResetPlanet();
        state = GAME_STATE.PLAYING;
        gameOverUI.SetActive(false);
        gameUI.SetActive(true);
        continueButton.gameObject.SetActive(false);
        if (!planet.gameObject.activeInHierarchy) planet.gameObject.SetActive(true);

        StartCoroutine(SmoothLerp(cam.transform, cameraPointGame, 3f));
        StartCoroutine(SmoothLerpCamera(cam.orthographicSize, gameSize, 3f));

        spawn.canSpawn = true;

        playCount++;
    }

    /// <summary>
    /// The parameter shadows the field, so this.points is the running total. The counter tween
    /// starts from the old total before the total is increased.
    /// </summary>
    public void DestroiedMeteor(int points)
    {
        streak++;
        StartCoroutine(UpdateText(this.points, points + this.points, pointsTxt));
        this.points += points;
    }

    IEnumerator UpdateText(int oldValue, int newValue, Text t)
    {
        // Counts the label up over about half a second. The assignment after the loop sets the
        // exact total, since the loop can end short of 1.
        for(float i = 0f; i <= 1f; i += Time.deltaTime / .5f)
        {
            t.text = ""+(int)Mathf.Lerp(oldValue, newValue, i);
            yield return null;
        }
        t.text = "" + newValue;
    }

    IEnumerator SmoothLerp(Transform target, Transform finalPos, float time)
    {
        // The start position is captured once, but finalPos is read every frame, so a moving
        // target is followed.
        Vector3 initialPos = target.position;

        for (float t = 0f; t <= 1f; t += Time.deltaTime / time)
        {
            // Smootherstep, 6t^5-15t^4+10t^3, eases motion in and out. For example, t=0.5 gives
            // 0.5 and t=0.25 gives about 0.104.
            float t2 = t * t * t * (t * (6f * t - 15f) + 10f);
            target.position = Vector3.Lerp(initialPos, finalPos.position, t2);
            yield return null;
        }

        // Snaps exactly onto the target, because the loop may stop just before t reaches 1.
        target.position = Vector3.Lerp(initialPos, finalPos.position, 1f);
    }

    IEnumerator SmoothLerpCamera(float target, float finalValue, float time)
    {
        float initialSize = cam.orthographicSize;

        for (float t = 0f; t <= 1f; t += Time.deltaTime / time)
        {
            float t2 = t * t * t * (t * (6f * t - 15f) + 10f);
            cam.orthographicSize = Mathf.Lerp(initialSize, finalValue, t2);
            yield return null;
        }

        // Sets the exact final size after the eased loop ends.
        cam.orthographicSize = Mathf.Lerp(initialSize, finalValue, 1f);
    }

    IEnumerator SmoothLerpTutorial(float time)
    {
        //espera 3s
        for (float t = 0f; t <= 1f; t += Time.deltaTime / 3f)
        {
            yield return null;
        }

        //0 - 1
        for (float t = 0f; t <= 1f; t += Time.deltaTime / time*3f)
        {
            float t2 = t * t * t * (t * (6f * t - 15f) + 10f);
            tutorial.alpha = Mathf.Lerp(0, 1, t2);
            yield return null;
        }
        //wait 2s
        for (float t = 0f; t <= 1f; t += Time.deltaTime / time * 2f)
        {
            yield return null;
        }
        //1 - 0
        for (float t = 0f; t <= 1f; t += Time.deltaTime / time * 3f)
        {
            float t2 = t * t * t * (t * (6f * t - 15f) + 10f);
            tutorial.alpha = Mathf.Lerp(1, 0, t2);
            yield return null;
        }

        // Guarantees the tutorial is fully transparent once the last fade ends.
        tutorial.alpha = 0;

    }

}
