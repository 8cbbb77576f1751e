/*
 * Fades a UI Image in and out by tweening its alpha with LeanTween. A fade-in activates the object
 * when the tween starts; a fade-out deactivates it when the tween ends. Either can run an optional
 * callback when it finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImageUI : MonoBehaviour 
{
    public Image _image;


    public void FadeOut(float time, float delay = 0f, Action onComplete = null)
    {
        // Passing true makes the cancelled fade run its completion callback, so a fade that is cut
        // short still finishes its work.
        LeanTween.cancel(gameObject, true);
        LeanTween.value(gameObject, 1f, 0f, time).setDelay(delay).setOnUpdate(SetAlpha).setOnComplete(() =>
        {
            SetAlpha(0);
            gameObject.SetActive(false);
            if (onComplete != null) { onComplete(); }
        });
    }

    public void FadeIn(float time, float delay = 0f, Action onComplete = null)
    {
        LeanTween.cancel(gameObject, true);

        // Alpha starts at zero, so the image does not show at its old alpha during the delay.
        SetAlpha(0);

        // Activation waits for the tween to start, so the object stays inactive for the whole
        // delay.
        LeanTween.value(gameObject, 0f, 1f, time).setDelay(delay).setOnStart(() =>  gameObject.SetActive(true)).setOnUpdate(SetAlpha).setOnComplete(() =>
        {

            SetAlpha(1);
            if (onComplete != null) { onComplete(); }
        });
    }

    public void SetAlpha(float t)
    {
        Color c = _image.color;
        c.a = t;
        _image.color = c;
    }
}
