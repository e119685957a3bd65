/*
 * A meteor that launches itself with one impulse and then reacts to the first thing it hits by the
 * other object's tag. Hitting the shield, a shock wave or another object with its own tag spawns
 * particles, plays a sound, passes a damage value to LevelController.DestroiedMeteor and removes
 * the meteor. Hitting the planet damages the Planet instead, and a wall just removes it. The
 * spawner writes the impulse, LevelController and SoundController onto the prefab before
 * instantiating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Meteor : MonoBehaviour {

    [Header("Force")]
    public Vector2 impulseForce;

    [Header("Points")]
    public int damage;

    [Header("Controlleres")]
    public LevelController level;

    [Header("Particles")]
    public GameObject destructionParticles;
    /// <summary>
    /// Fetched in Start; RequireComponent guarantees a Rigidbody2D exists on the same object.
    /// </summary>
    Rigidbody2D r;  

    public float sizeEarn = 0.05f;

    public SoundController sound;

    void Start() {
        r = GetComponent<Rigidbody2D>();
        // Applied once; ForceMode2D.Impulse changes velocity at once by impulseForce divided by
        // the body's mass.
        r.AddForce(impulseForce, ForceMode2D.Impulse);
    }

    private void OnCollisionEnter2D(Collision2D c) {
        if(c.gameObject.tag == "shield") {
            Vector2 colPoint = c.contacts[0].point;
            Vector2 colObj = new Vector2(c.transform.position.x, c.transform.position.y);
            // d points from the hit object's centre to the first contact point; negated below, it
            // points back toward that centre. Example: centre (0,0), contact (0,2) gives d (0,2),
            // so the particles' +x axis is turned to face (0,-1).
            Vector3 d = colPoint - colObj;

            Instantiate(destructionParticles, transform.position, Quaternion.FromToRotation(new Vector3(1, 0), -d.normalized));
            sound.MeteorColision();
            // Shield and shock-wave kills pass twice the damage value; a collision with a
            // same-tagged object passes it once.
            level.DestroiedMeteor(damage * 2);

            Destroy(gameObject);
        } else if (c.gameObject.tag == "planet") {
            // StartCoroutine runs ColisionPlanet up to its first yield right away, so the planet
            // is damaged now, before Destroy below ends this object and its coroutines.
            StartCoroutine(ColisionPlanet(c.gameObject.GetComponent<Planet>()));

            Vector2 colPoint = c.contacts[0].point;
            Vector2 colObj = new Vector2(c.transform.position.x, c.transform.position.y);
            Vector3 d = colPoint - colObj;

            Instantiate(destructionParticles, transform.position, Quaternion.FromToRotation(new Vector3(1, 0), -d.normalized));
            sound.MeteorColisionEarth();
            Destroy(gameObject);
        } else if (c.gameObject.tag == "wall") {
            Destroy(gameObject);
        } else if(c.gameObject.tag == "shock") {
            Vector2 colPoint = c.contacts[0].point;
            Vector2 colObj = new Vector2(c.transform.position.x, c.transform.position.y);
            Vector3 d = colPoint - colObj;

            Instantiate(destructionParticles, transform.position, Quaternion.FromToRotation(new Vector3(1, 0), -d.normalized));
            level.DestroiedMeteor(damage * 2);
            Destroy(gameObject);
            sound.MeteorColision();
        }  else if(c.gameObject.tag == gameObject.tag) {
            Vector2 colPoint = c.contacts[0].point;
            Vector2 colObj = new Vector2(c.transform.position.x, c.transform.position.y);
            Vector3 d = colPoint - colObj;

            Instantiate(destructionParticles, transform.position, Quaternion.FromToRotation(new Vector3(1, 0), -d.normalized));
            sound.MeteorColision();
            level.DestroiedMeteor(damage);
            Destroy(gameObject);       
        }
    }

    /// <summary>
    /// Damages the planet, waits one frame, then destroys the meteor; when started from the planet
    /// branch, the Destroy there usually ends it first.
    /// </summary>
    IEnumerator ColisionPlanet(Planet p) {
        p.ReceveDemage(damage);

        yield return null;

        Destroy(gameObject);
    }
}
