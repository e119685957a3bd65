/*
 * A power-up that flies toward the planet and applies one of three effects when it touches the
 * planet. While alive it pulses in scale. Shields, walls and obstacles remove it without any
 * effect, and shock waves and same-tagged objects are set to pass through. The spawner fills in
 * planet, shield, sound and the impulse on the prefab.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

    public enum TYPE { MORE_SHIELD, SHOCK_WAVE, REGENERATE_LIFE };
    [Header("Force")]
    public Vector2 impulseForce;
    [Header("Type")]
    public TYPE type;
    [Header("Game objects")]
    public Planet planet;
    public Shield shield;
    public float moreShieldAmount = 0.05f;

    Rigidbody2D r;

    CircleCollider2D col;

    public SoundController sound;

    /// <summary>
    /// Captured in Start as the base scale the pulse grows from.
    /// </summary>
    float initalSize;
    void Start() {
        r = GetComponent<Rigidbody2D>();
        r.AddForce(impulseForce, ForceMode2D.Impulse);

        col = GetComponent<CircleCollider2D>();
        initalSize = transform.localScale.x;
    }

    float s;
    private void Update() {
        // Scale ranges from initalSize to initalSize + 0.3. |sin| repeats every pi / 2.5, about
        // 1.26 s. Example: initalSize 1 at Time.time 0.2 gives about 1 + 0.48 * 0.3 = 1.14.
        s = Mathf.Abs(Mathf.Sin(Time.time * 2.5f)) * 0.3f + initalSize;
        transform.localScale = new Vector3(s, s, s);
    }

    private void OnCollisionEnter2D(Collision2D c) {
        // Touching the shield destroys the power-up with no effect.
        if (c.gameObject.tag == "shield") {
            Destroy(gameObject);
        } else if (c.gameObject.tag == "planet") {
            sound.PowerUpActive();
            if (type == TYPE.MORE_SHIELD) {
                // The coroutine runs on the shield, so it keeps running and later removes the
                // bonus after this power-up is destroyed.
                shield.StartCoroutine(shield.EarnSizePowerUp(moreShieldAmount));
            } else if (type == TYPE.SHOCK_WAVE) {
                planet.InstantiateShockwave();
            } else if (type == TYPE.REGENERATE_LIFE) {
                planet.RegenerateLife();
            }

            Destroy(gameObject);

        } else if (c.gameObject.tag == "wall") {
            Destroy(gameObject);
        } else if (c.gameObject.tag == "shock") {
            // The power-up stops colliding with this shock-wave collider and gets a fresh push
            // along its original direction.
            Physics2D.IgnoreCollision(c.collider, col);
            r.AddForce(impulseForce, ForceMode2D.Impulse);
        } else if(c.gameObject.tag == gameObject.tag) {
            Physics2D.IgnoreCollision(c.collider, col);
        } else if(c.gameObject.tag == "obstacule") {
            Destroy(gameObject);
        }
    }
}
