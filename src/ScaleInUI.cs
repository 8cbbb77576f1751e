/*
 * Pops a UI element in by scaling it from almost zero up to one, and out by scaling it back down.
 * It uses the base class's transition times, eases and delays; the instant path snaps to the end
 * state.
 */
using UnityEngine;

public class ScaleInUI : BaseUI
{
    /// <summary>
    /// The hidden scale is 0.0001 on every axis.
    /// </summary>
    public const float MIN_SCALE = 0.0001f;

    public override void Show(bool instant = false)
    {
        gameObject.SetActive(true);
        if (instant)
        {
            // Cancelling first stops a running hide, so it can't shrink the element again or
            // deactivate it through its completion callback.
            LeanTween.cancel(gameObject);
            transform.localScale = Vector3.one;
        }
        else
        {
            // pulse in from small
            Vector3 minScale = Vector3.one * MIN_SCALE;
            // The scale is reset before the tween, so every animated show starts small even if the
            // element was already visible.
            transform.localScale = minScale;
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, Vector3.one, _transitionInTime).setEase(_transitionInEase).setDelay(_transitionInDelay);

        }
    }

    public override void Hide(bool instant = false)
    {
        Vector3 minScale = Vector3.one * MIN_SCALE;
        // Unlike BaseScreenUI, a transition time of zero does not count as instant here; only the
        // flag does.
        if (instant)
        {
            transform.localScale = minScale;
            gameObject.SetActive(false);
        }
        else
        {
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, minScale, _transitionOutTime).setEase(_transitionOutEase).setDelay(_transitionOutDelay).setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
