/*
 * Holds the planet's health as a float, picks its sprite by health band and ends the game when
 * health runs out. Meteors call ReceveDemage, and power-ups call RegenerateLife or
 * InstantiateShockwave. ReceveLife caps healing at maxLife. Only planetSprite's transform spins
 * each frame; this object's own transform is left alone.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    [Header("Life")]
    public float life = 5;
    public float maxLife = 5;
    [Header("Life sprites")]
    [Tooltip("Colocar do 'menos vida' para o 'mais vida'")]
    public Sprite[] lifesSprites;

    [Header("Planet sprite")]
    public SpriteRenderer planetSprite;
    public float planetRotationSpeed;

    public GameObject destructionParticles;

    [Header("Shock wave")]
    public GameObject shockWave;

    [Header("Controllers")]
    public SoundController sound;
    public LevelController level;
    void Update() {
        
        if(planetRotationSpeed != 0) {
            // Degrees per second about the -z axis, so a positive speed turns clockwise on screen.
            planetSprite.transform.Rotate(Vector3.back, planetRotationSpeed * Time.deltaTime);
        }

    }

    public void ReceveDemage(float damage) {
        life -= damage;

        // Zero health also counts as death; deactivating the object does not stop this call, so
        // UpdateSprite still runs afterwards.
        if(life <= 0) {
            sound.PlanetExplosion();
            level.GameOver();
            Instantiate(destructionParticles, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }

        UpdateSprite();
    }

    public void ReceveLife(float life) {
        this.life += life;
        if(this.life > maxLife) {
            this.life = maxLife;
        }
        UpdateSprite();
    }

    /// <summary>
    /// Index 0 is used for the highest band. Example with maxLife 5: life 4.2 gives index 0, 2.5
    /// gives index 2 and 1.0 gives index 3. Below 1 no branch matches and the previous sprite
    /// stays.
    /// </summary>
    void UpdateSprite() {
        if(life >= maxLife * 4 / 5) {
            planetSprite.sprite = lifesSprites[0];
        } else if(life >= maxLife * 3 / 5) {
            planetSprite.sprite = lifesSprites[1];
        } else if(life >= maxLife * 2 / 5) {
            planetSprite.sprite = lifesSprites[2];
        } else if(life >= maxLife * 1 / 5) {
            planetSprite.sprite = lifesSprites[3];
        }
    }

    public void InstantiateShockwave() {
        Instantiate(shockWave, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Same as ResetPlanet: full health and the index-0 sprite.
    /// </summary>
    public void RegenerateLife() {
        ResetPlanet();
    }

    public void ResetPlanet() {
        life = maxLife;
        planetSprite.sprite = lifesSprites[0];
    }
}
