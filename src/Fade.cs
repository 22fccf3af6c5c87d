/*
 * Fades a child Image's alpha with coroutines driven by unscaled time, so fades still advance when
 * timeScale is 0. FadeIn, FadeOut and ResetAlpha share the alpha field, so a fade starts from
 * whatever value was last set. StartFadeOut always fades up to full opacity and then runs the
 * given event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Fade : MonoBehaviour
{
    public Color panelColor = Color.black; //このPanelの色
    float alpha;
    public UnityEvent dummyEvent;

    void Start()
    {
    }
    public void dummyFunction()
    {
        return;
    }
    public void StartFadeOut(float fadeTime, UnityEvent onComplete)
    {
        StartCoroutine(FadeOut(fadeTime, 1,onComplete));
    }
    public void StartFadeIn(float fadeTime)
    {
        StartCoroutine(FadeIn(fadeTime));
    }

    public void ResetAlpha(float value)
    {
        GetComponentInChildren<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, value);
        alpha = value;
    }

    public IEnumerator FadeIn(float fadeTime)
    {
        do
        {
            yield return null;
            alpha -= Time.unscaledDeltaTime / fadeTime;
            GetComponentInChildren<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, alpha);
           

        } while (alpha > 0);

        alpha = 0;
        GetComponentInChildren<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, alpha);
    }

    public IEnumerator FadeOut(float fadeTime,float alphaLine,UnityEvent onComplete)
    {       
        do
        {
            yield return null;
            // The coroutine waits one frame before each step. Example: fadeTime 0.5 at 60 fps adds
            // about 0.033 per frame, taking about 30 frames. Alpha is then snapped to the target
            // so an overshoot is not shown.
            alpha += Time.unscaledDeltaTime / fadeTime;
            GetComponentInChildren<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, alpha);
            

        } while (alpha < alphaLine);
        alpha = alphaLine;
        GetComponentInChildren<Image>().color = new Color(panelColor.r, panelColor.g, panelColor.b, alpha);
        
        onComplete.Invoke();
        
    }
}
