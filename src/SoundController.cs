/*
 * Plays game audio sources on request. Collision sounds are chosen at random from arrays so
 * repeated hits vary.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource[] meteorColision;
    public AudioSource[] meteorColisionEarh;
    public AudioSource planetExplosion;
    public AudioSource music;
    public AudioSource shockWave;

    public AudioSource powerUp;

    public void MeteorColision() {
        // Random.Range with ints excludes the upper bound, so every index is reachable; the array
        // needs at least one source.
        meteorColision[Random.Range(0, meteorColision.Length)].Play();
    }

    public void MeteorColisionEarth() {
        meteorColisionEarh[Random.Range(0, meteorColisionEarh.Length)].Play();
    }

    public void PlanetExplosion() {
        planetExplosion.Play();
    }

    public void ShockWave() {
        shockWave.Play();
    }

    public void PowerUpActive() {
        powerUp.Play();
    }
}
