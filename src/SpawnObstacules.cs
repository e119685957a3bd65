/*
 * Spawns meteors and power-ups from points on an arc around this object and aims them toward the
 * planet. CreateSpawnPoints builds that arc the same way Shield builds its ring. Two endless
 * coroutines start in Start: meteors come at spawnRate per second, which Update keeps raising
 * while canSpawn holds, and power-ups come at random intervals that shorten as that rate grows.
 * Every spawned object is parented to this transform, which is how ClearSpawn finds them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawnObstacules : MonoBehaviour
{
    [Header("Spawn circle")]
    [Range(0, 1)]
    public float size = 1;
    [Range(0, 1)]
    public float angle = 1;
    public int segments = 50;

    public float radius = 5;

    [Header("Spawn positions")]
    public float randRadius = 1;

    [Header("Prefabs")]
    public GameObject[] meteors;
    public GameObject[] powerUps;

    [Header("Spawn meteor ratio")]
    public bool canSpawn = true;
    [Tooltip("Obstacules per second")]
    public float spawnRate = 1;
    [Tooltip("Obstacules per minute")]
    public float spawnRateGain = 3;

    public List<Vector2> spawnPos;

    [Header("Power Ups")]
    public float minTime = 7;
    public float maxTime = 20;
    [Header("Planet, shield sound")]
    public Planet planet;
    public Shield shield;
    public SoundController sound;

    [Header("Line - optional")]
    public LineRenderer line;

    [Header("Controllers")]
    public LevelController level;
    void Start()
    {
        if(line != null) {
            line = gameObject.GetComponent<LineRenderer>();
            line.positionCount = segments + 1;
            line.useWorldSpace = false;
        }

        CreateSpawnPoints();

        StartCoroutine(SpawnMeteorRoutine());
        StartCoroutine(SpawnPowerUpsRoutine());
        // Captured so ResetVariables can undo the growth from Update.
        initialSpawnRate = spawnRate;
    }

    float initialSpawnRate;
    void Update() {
        if (canSpawn) {
            spawnRate += spawnRateGain / 60 * Time.deltaTime;
        }
    }

    IEnumerator SpawnMeteorRoutine() {
        while (true) {
            if (canSpawn) {
                // The wait is re-read from the current rate each loop: rate 1 waits 1 s, rate 4
                // waits 0.25 s.
                yield return new WaitForSeconds(1 / spawnRate);
                SpawnMeteor();
            } else {
                // While spawning is paused the loop polls every half second instead of ending.
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator SpawnPowerUpsRoutine() {
        while(true) {
            if (canSpawn) {
                // The float overload of Random.Range gives a time between minTime and maxTime.
                float time = minTime + Random.Range(0, maxTime - minTime);
                // Higher spawn rates shorten the wait but never below minTime. Example: minTime 7,
                // maxTime 20, roll 10 and rate 4 give 17 - 4 = 13 s.
                time = Mathf.Max(minTime, time - spawnRate);
                yield return new WaitForSeconds(time);
                SpawnPowerUp();
            } else {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }


    public void SpawnPowerUp() {
        // The int overload excludes the upper bound, so the impulse strength is 7, 8 or 9.
        float f = Random.Range(7, 10);
        GameObject obs = powerUps[Random.Range(0, powerUps.Length)];
        Vector2 spawnPosition = spawnPos[Random.Range(0, spawnPos.Count)];
        Vector2 centerPlanet = planet.transform.position;
        Vector2 d = spawnPosition - centerPlanet;
        // The fields are written on the prefab itself, so each clone made by Instantiate starts
        // with them. -d points from the spawn point to the planet centre.
        obs.GetComponent<PowerUp>().impulseForce = -d.normalized * f;
        obs.GetComponent<PowerUp>().planet = planet;
        obs.GetComponent<PowerUp>().sound = sound;
        obs.GetComponent<PowerUp>().shield = shield;
        Instantiate(obs, spawnPosition, Quaternion.identity, transform);
    }

    /*
    Spam meteors
    */
    public void SpawnMeteor() {
        // Meteor impulse strength is one of 6, 7, 8 or 9.
        float f = Random.Range(6, 10);
        GameObject obs = meteors[Random.Range(0, meteors.Length)];
        Vector2 spawnPosition = spawnPos[Random.Range(0, spawnPos.Count)];
        // Meteors aim at a random point near the planet rather than its centre, so some miss.
        Vector2 randomPos = GetRandomPositionAroundPlanet(randRadius, planet.transform.position);
        Vector2 d = spawnPosition - randomPos;
        obs.GetComponent<Meteor>().impulseForce = -d.normalized * f;
        obs.GetComponent<Meteor>().level = level;
        obs.GetComponent<Meteor>().sound = sound;
        // Turns the meteor's +x axis along its flight direction; parenting keeps it under
        // ClearSpawn's reach.
        Instantiate(obs, spawnPosition, Quaternion.FromToRotation(new Vector3(1, 0), -d.normalized), transform);
    }

    /*
    Create spawn points to spawn obstacules
    */
    public void CreateSpawnPoints() {
        spawnPos = new List<Vector2>();
        float x;
        float y;
        // Same arc layout as Shield.CreatePoints: about size * segments points centred near 360 *
        // angle degrees.
        int s = (int)(size * (segments + 1));
        float a = 360 * (angle - size / 2);
        if (line != null) {
            line.positionCount = s;
        }
        for (int i = 0; i < s; i++) {
            x = Mathf.Sin(Mathf.Deg2Rad * a) * radius;
            y = Mathf.Cos(Mathf.Deg2Rad * a) * radius;

            spawnPos.Add(new Vector3(x, y, 0));
            if (line != null) {
                line.SetPosition(i, new Vector3(x, y, 0));
            }
            a += 360f / segments;

        }
    }

    //Create random posiiton
    public static Vector2 GetRandomPositionAroundPlanet(float r, Vector2 center) {
        // Distance is uniform over 0..r and the angle is a whole degree 0..359, so points cluster
        // toward the centre rather than spreading evenly over the disc.
        float a = Random.Range(0f, r);
        int an = Random.Range(0, 360);
        Vector2 s = new Vector2(Mathf.Cos(Mathf.Deg2Rad * an), Mathf.Sin(Mathf.Deg2Rad * an));
        s = s * a + center;

        return s;
    }

    public void ResetVariables() {
        spawnRate = initialSpawnRate;

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed and each index stays
    /// valid during the loop.
    /// </summary>
    public void ClearSpawn() {
        for (int i = 0; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

}
