/*
 * Rotates the skybox continuously, provides alpha fades for sprites and UI images, and formats
 * seconds as text. The fades run as coroutines hosted by this component, so they halt if its game
 * object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnvironmentController : MonoBehaviour {

    public float SkyboxRotationVelocity = 1.0f;
    
    

    // Update is called once per frame
    void Update () {
        // The angle is computed from elapsed time instead of being accumulated, so velocity 1.0 at
        // Time.time 10 sets 10.
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * SkyboxRotationVelocity);
    }

    
    public void FadeTo(float value, float time, SpriteRenderer obj)
    {
        StartCoroutine(fadeToFunction(value, time, obj));
    }

    public void FadeTo(float value, float time, Image obj)
    {
        StartCoroutine(fadeToFunction(value, time, obj));
    }

    IEnumerator fadeToFunction(float value, float time, SpriteRenderer obj)
    {
        float alpha = obj.color.a;

        // t grows by each frame's fraction of time, so the fade lasts about time seconds. Only
        // alpha changes, moving from the value captured before the loop.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / time)
        {
            Color newColor = new Color(obj.color.r, obj.color.g, obj.color.b, Mathf.Lerp(alpha, value, t));
            obj.color = newColor;
            yield return null;
        }
    }

    IEnumerator fadeToFunction(float value, float time, Image obj)
    {
        float alpha = obj.color.a;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / time)
        {
            Color newColor = new Color(obj.color.r, obj.color.g, obj.color.b, Mathf.Lerp(alpha, value, t));
            obj.color = newColor;
            yield return null;
        }
    }

    public static string timeString(float seconds)
    {
        // Splits the value into hours, minutes and rounded seconds, and leaves out zero hours or
        // minutes. For example, 3725.4 gives "1h 2min 5s ", trailing space included.
        int h = (int)seconds / 3600;
        seconds %= 3600;
        int m = (int)seconds / 60 ;
        seconds %= 60;

        string s = "";
        if (h > 0) s += h + "h ";
        if (m > 0) s += m + "min ";
        s += seconds.ToString("F0") + "s ";


        return s;       
    }

}
