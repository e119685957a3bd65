/*
 * Shapes the alpha of a shared Gradient and reassigns it to every listed LineRenderer. Start
 * builds the four-key alpha array that every mode method rewrites, so Start must run before any of
 * them. COMPLETAR_LINHA and FECHAR_LINHA are reapplied each frame from the inspector values. FADE
 * changes the lines only while a caller runs the FadeLine coroutine.
 */
using Gradient = UnityEngine.Gradient;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class GradientEditor : MonoBehaviour
{
    [Range(0,1)]
    public float alpha = 1f;
    public enum GRADIENT_EDITOR_MODE { 
        FECHAR_LINHA, COMPLETAR_LINHA, FADE
    }

    [Header("Modo")]
    public GRADIENT_EDITOR_MODE mode = GRADIENT_EDITOR_MODE.COMPLETAR_LINHA;

    public LineRenderer[] lines;
    /// <summary>
    /// Starts with key 0 at time 0 holding alpha and key 3 at time 1 holding 0. Modes overwrite
    /// keys in place, so values left by one mode carry into the next.
    /// </summary>
    GradientAlphaKey[] alphas_;
    public Gradient g;

    [Range(0, 1)]
    public float t;

    [Header("Modo completar linha")]
    [Range(0,1)]
    public float pontoOndeFechar;
    [Range(0,.5f)]
    public float distanciaDoPonto;

    void Start()
    {
        alphas_ = new GradientAlphaKey[4];
        alphas_[0] = new GradientAlphaKey();
        alphas_[1] = new GradientAlphaKey();
        alphas_[2] = new GradientAlphaKey();
        alphas_[3] = new GradientAlphaKey();
        alphas_[0].time = 0;
        alphas_[0].alpha = alpha;
        alphas_[3].time = 1;
        alphas_[3].alpha = 0;
    }

    // FADE is driven by FadeLine; the other two modes are applied each frame.
    void Update()
    {
        if (mode == GRADIENT_EDITOR_MODE.FECHAR_LINHA) ModoFecharLinha();
        else if (mode == GRADIENT_EDITOR_MODE.COMPLETAR_LINHA) ModoCompletarLinha();
    }

    public void SetT(float a)
    {
        t = a;
    }

    void ModoCompletarLinha()
    {
        // Reveals the line up to t: full alpha until t, then a near-vertical drop to 0 just after
        // it. For example, t=0.4 shows the first 40%.
        alphas_[1].time = t;
        alphas_[1].alpha = alpha;
        alphas_[2].time = t + 0.0001f;
        alphas_[2].alpha = 0;

        g.alphaKeys = alphas_; //aplica a mudança aonde eu quero

        foreach (LineRenderer l in lines)
        {
            l.colorGradient = g; //aplica a mudança nas linhas
        }
    }

    void ModoFade(float alpha)
    {
        // Keys 0 and 1 span 0 to 1 at the same alpha, giving uniform opacity. Keys 2 and 3 keep
        // whatever the previous mode left.
        alphas_[1].time = 1;
        alphas_[1].alpha = alpha;
        alphas_[0].time = 0;
        alphas_[0].alpha = alpha;

        g.alphaKeys = alphas_; //aplica a mudança aonde eu quero

        foreach (LineRenderer l in lines)
        {
            l.colorGradient = g; //aplica a mudança nas linhas
        }
    }

    void ModoFecharLinha()
    {
        // Cuts a transparent gap of width 2×distanciaDoPonto centred on pontoOndeFechar, with tiny
        // offsets to keep the edges sharp. For example, 0.5 and 0.1 hide the span from 0.4 to 0.6.
        alphas_[0].time = pontoOndeFechar - distanciaDoPonto - 0.00001f;
        alphas_[0].alpha = alpha;
        alphas_[1].time = pontoOndeFechar - distanciaDoPonto;
        alphas_[1].alpha = 0;
        alphas_[2].time = pontoOndeFechar + distanciaDoPonto;
        alphas_[2].alpha = 0;
        alphas_[3].time = pontoOndeFechar + distanciaDoPonto + 0.00001f;
        alphas_[3].alpha = alpha;

        g.alphaKeys = alphas_; //aplica a mudança aonde eu quero

        foreach (LineRenderer l in lines)
        {
            l.colorGradient = g; //aplica a mudança nas linhas
        }
    }

    public void DesativarDeixarInvisivel()
    {
        // Zeroes all four alphas without moving their times, then disables the component so Update
        // stops reapplying a mode.
        for (int x = 0; x < alphas_.Length; x++)
        {
            alphas_[x].alpha = 0;
        }

        g.alphaKeys = alphas_; //aplica a mudança aonde eu quero

        foreach (LineRenderer l in lines)
        {
            l.colorGradient = g; //aplica a mudança nas linhas
        }
        enabled = false;
    }

    public IEnumerator FadeLine(float initialValue, float finalValue, float time)
    {
        // The loop's t shadows the field. The ModoFade call after the loop lands exactly on
        // finalValue, because the loop exits before t reaches 1.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / time)
        {
            ModoFade(Mathf.Lerp(initialValue, finalValue, t)); //aplica a mudança aonde eu quero
            yield return null;
        }
        ModoFade(finalValue);
    }
}
