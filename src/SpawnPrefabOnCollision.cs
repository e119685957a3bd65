using System.Collections.Generic;
using UnityEngine;

public class SpawnPrefabOnCollision : MonoBehaviour
{
    public GameObject prefab;
    public List<string> colliderTag;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        // Spawns at this object's position, not the contact point, once per collision with a
        // listed tag; the match is exact and case-sensitive.
        if(colliderTag.Contains(collision.gameObject.tag)) {
            Instantiate(prefab, transform.position, Quaternion.identity);
        }
    }
}
