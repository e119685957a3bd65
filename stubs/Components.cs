// Stand-in for the Unity engine, not the engine (and no renderer): what is drawn, heard or set in
// the UI is held as it is set, and a sound prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Blank art.
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
    }

    public class Gradient
    {
        GradientAlphaKey[] keys = { new GradientAlphaKey { alpha = 1, time = 0 }, new GradientAlphaKey { alpha = 1, time = 1 } };

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])keys.Clone();
            set => keys = value.OrderBy(k => k.time).ToArray();
        }

        // White, with the alpha read off the keys at that point of the line.
        public Color Evaluate(float time)
        {
            GradientAlphaKey last = keys[keys.Length - 1];
            for (int i = keys.Length - 1; i > 0; i--)
                if (time >= keys[i - 1].time && time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    return new Color(1, 1, 1, Mathf.Lerp(keys[i - 1].alpha, keys[i].alpha, span > 0 ? (time - keys[i - 1].time) / span : 1));
                }
            return new Color(1, 1, 1, time < keys[0].time ? keys[0].alpha : last.alpha);
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        Gradient gradient = new Gradient();
        public bool loop;
        public bool useWorldSpace = true;

        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Gradient colorGradient { get => gradient; set => gradient = new Gradient { alphaKeys = value.alphaKeys }; }

        internal override Component Copy()
        {
            var l = (LineRenderer)base.Copy();
            l.positions = (Vector3[])positions.Clone();
            return l;
        }
    }

    public class ParticleSystem : Component
    {
        // Host side: how long the effect plays.
        public float duration = 1;
        float born = Time.time;
        bool stopped;

        public bool IsAlive(bool withChildren) => !stopped && Time.time < born + duration;
        public void Stop(bool withChildren) => stopped = true;

        internal override Component Copy()
        {
            var p = (ParticleSystem)base.Copy();
            p.born = Time.time;
            return p;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true from here on, unlike Unity, where it turns false when a
            // non-looping clip ends.
            isPlaying = true;
            Console.WriteLine("[sound] " + gameObject.name);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => PlayerLoop.Live().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen's centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            // The camera's rotation is ignored here, unlike Unity.
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    // Host side: the screen's size in pixels.
    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Input
    {
        // Host side: the pointer, in screen pixels.
        public static Vector3 mousePosition;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned here, unlike Unity, which returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
