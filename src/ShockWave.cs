/*
 * An expanding shock wave that drives the radius of its Shield component outward from zero at a
 * fixed velocity. It starts a line fade one second before lifeTime and destroys itself at
 * lifeTime. It needs a scene object named "AudioController" with a SoundController.
 */
using UnityEngine;

public class ShockWave : MonoBehaviour
{
    public float velocity;
    public float lifeTime;

    public Shield shiled;

    float t;

    SoundController sound;
    GradientEditor g;
    // Start is called before the first frame update
    void Start()
    {
        // The ring starts at the centre; Shield redraws it each frame as the radius grows.
        shiled.radius = 0;
        t = 0;

        sound = GameObject.Find("AudioController").GetComponent<SoundController>();
        g = GetComponent<GradientEditor>();

        sound.ShockWave();
    }

    bool fading = false;
    // Update is called once per frame
    void Update()
    {
        shiled.radius += velocity * Time.deltaTime;
        t += Time.deltaTime;
        // The fading flag makes the fade coroutine start only once.
        if(!fading && t >= lifeTime - 1) {
            StartCoroutine(g.FadeLine(1, 0, 1));
            fading = true;
        }

        if(t >= lifeTime) {
            Destroy(gameObject);
        }
    }
}
