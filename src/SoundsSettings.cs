/*
 * Maps 0–1 slider values onto two exposed AudioMixer parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundsSettings : MonoBehaviour
{
    public AudioMixer mixer;

    public void SetMusicVolume(float a) {
        // Linear map to -80..0 dB: 0.5 gives -40 and 1 gives 0. Lerp clamps a to 0..1.
        mixer.SetFloat("music", Mathf.Lerp(-80, 0, a));
    }

    public void SetEffectscVolume(float a) {
        mixer.SetFloat("effects", Mathf.Lerp(-80, 0, a));
    }
}
