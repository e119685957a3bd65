/*
 * Draws a partial ring around its transform with a LineRenderer and gives an EdgeCollider2D the
 * same points. size is the fraction of the circle covered, angle sets where the arc is centred
 * (near 360 * angle degrees) and radius sets its distance. CreatePoints rebuilds the arc every
 * Update, so changes to any of these, including the radius a ShockWave grows, show on the next
 * frame. When playable, movement flags ramp a rotation speed that turns the ring, and the arc
 * slowly shrinks while the level is PLAYING. Power-ups widen it for a time through
 * EarnSizePowerUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shield : MonoBehaviour {

    [Header("Shild size")]
    [Range(0, 1)]
    public float size = 1;
    [Range(0, 1)]
    public float maxSize = 1;
    [Range(0, 1)]
    public float minSize = 1;
    [Space(10)]
    [Range(0, 1)]
    public float angle = 1;
    public int segments = 50;

    public float radius = 5;

    [Header("Movement")]
    public float rotationSpeed = 1;
    public bool playable;

    /// <summary>
    /// Size change per minute while playing. The default -0.3 per minute is -0.005 per second,
    /// clamped at minSize.
    /// </summary>
    public float lessSizePerMinute = -0.3f;

    [Header("Power Up")]
    public float extraSizeTime;
    public Text extraSizeTimeTxt;
    public LineRenderer line;
    EdgeCollider2D edge;

    /// <summary>
    /// Roughly -1 to 1, multiplied by rotationSpeed for degrees per second; positive turns
    /// counterclockwise.
    /// </summary>
    float rotSpeed;

    [Header("game")]
    public LevelController level;
  
    private void Start() {
        // Objects tagged "wall" skip the LineRenderer setup, so line stays whatever the inspector
        // assigned and may be null; CreatePoints checks for that.
        if(gameObject.tag != "wall") {
            line = gameObject.GetComponent<LineRenderer>();
            line.positionCount = segments + 1;
            line.useWorldSpace = false;
        }
        
        edge = gameObject.GetComponent<EdgeCollider2D>();
        
        // ResetShield restores this value later.
        initalSize = size;
        
        CreatePoints();
    }

    float initalSize;
    public bool isMovingRight;
    public bool isMovingLeft;
    private void Update() {
        if (playable) {
            
            // A step of deltaTime / 0.25 reaches full speed in about 0.25 s. The <= 1 check lets
            // the speed go slightly past 1 before it stops growing.
            if (isMovingLeft && rotSpeed <= 1) {
                rotSpeed += Time.deltaTime / 0.25f;
            } else if (isMovingRight && rotSpeed >= -1) {
                rotSpeed -= Time.deltaTime / 0.25f;
            } else if (!isMovingRight && !isMovingLeft) {
                // With no input the speed eases back toward zero and snaps to 0 inside ±0.1 so it
                // does not flicker around zero.
                if (rotSpeed < 0.1f && rotSpeed > -0.1f) {
                    rotSpeed = 0;
                } else if (rotSpeed > 0.1f) {
                    rotSpeed -= Time.deltaTime / 0.25f;
                } else if (rotSpeed < 0.1f) {
                    rotSpeed += Time.deltaTime / 0.25f;
                }
            }
            transform.Rotate(0, 0, rotSpeed * rotationSpeed * Time.deltaTime);
            if (level.state == LevelController.GAME_STATE.PLAYING) {
                // Example: -0.3 / 60 * 0.016 is about -0.00008 of size per frame at 60 fps.
                EarnSize(lessSizePerMinute / 60 * Time.deltaTime);
            }
        }
        CreatePoints();

    }

    /*
    Re draw to update angle and segments
    */
    public void DrawCircle2() {
        CreatePoints();
    }

    /*
    Create list os points and draw the line
    */
    public void CreatePoints() {
        List<Vector2> p = new List<Vector2>();
        float x;
        float y;
        // Point count grows with size. Example: segments 50 and size 0.5 give (int)25.5 = 25
        // points spanning 24 * 7.2 = 172.8 degrees; size 1 gives 51 points, a full circle.
        int s = (int)(size * (segments + 1));
        // The start angle is half the arc before 360 * angle, which centres the arc there.
        float a = 360 * (angle - size / 2);
        if (line != null) {
            // Only a full ring is closed; a partial arc has open ends.
            if (size == 1) {
                line.loop = true;
            } else {
                line.loop = false;
            }
            line.positionCount = s;
        }
        for (int i = 0; i < s; i++) {
           
            // Sin for x and cos for y put 0 degrees at local +y and step clockwise. Points are
            // local, so the transform's rotation turns the arc.
            x = Mathf.Sin(Mathf.Deg2Rad * a) * radius;
            y = Mathf.Cos(Mathf.Deg2Rad * a) * radius;

            p.Add(new Vector3(x, y, 0));
            if (line != null) {
                line.SetPosition(i, new Vector3(x, y, 0));
            }
            a += 360f / segments;

        }
        // The collider always gets the same points as the drawn line.
        edge.points = p.ToArray();
    }

    public void LookAt2d() {
        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        dir.Normalize();
        // Atan2 measures from +x; subtracting 90 points the ring's local +y at the mouse.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }

    /// <summary>
    /// Negative n shrinks the ring; the result is clamped to minSize..maxSize.
    /// </summary>
    public void EarnSize(float n) {
        size += n;
        if(size > maxSize) {
            size = maxSize;
        } else if(size < minSize) {
            size = minSize;
        }
    }

    public void StartMoveRight() {
        isMovingRight = true;
        isMovingLeft = false;
    }

    public void StartMoveLeft() {
        isMovingLeft = true;
        isMovingRight = false;
    }

    public void StopMovingRight() {
        // Leaves the flags alone while the other direction is active, so releasing one button does
        // not cancel the other.
        if(!isMovingLeft)
            isMovingRight = false;
    }

    public void StopMovingLeft() {
        if(!isMovingRight)
            isMovingLeft = false;
    }

    public IEnumerator EarnSizePowerUp(float n) {
        float before = size;
        EarnSize(n);
        // Keeps only the gain that survived clamping. Example: size 0.98, maxSize 1 and n 0.05
        // give a stored gain of 0.02, and only that is taken back later.
        n = size - before;
    
        // Counts down from extraSizeTime to 0 inclusive, one second per step. extraSizeTime 5
        // shows 5 through 0 and lasts about 6 s.
        for(float i = extraSizeTime; i >= 0; i -= 1) {
            extraSizeTimeTxt.text = "" + i;
            yield return new WaitForSeconds(1);
        }

        // Passing through EarnSize clamps again, so the result never drops below minSize even if
        // the ring shrank meanwhile.
        EarnSize(-n);
    }

    public void ResetShield() {
        size = initalSize;
    }
}
