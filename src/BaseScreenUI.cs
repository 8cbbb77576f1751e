/*
 * Slides a screen panel with LeanTween between an off-screen point and its resting local position,
 * or snaps it there at once. Hide gets its target by scaling _outPos by the 700x700 reference
 * size. Show returns the panel to _originalPos. A transition time of zero or less is handled like
 * an instant call.
 */
using UnityEngine;

public class BaseScreenUI : BaseUI
{
    // reference size of art 
    public static readonly Vector2 SCREEN_SIZE = new Vector2(700, 700);

    // positions
    public Vector3 _outPos = Vector3.up;
    public Vector3 _inPos = Vector3.zero;
    /// <summary>
    /// Show always moves the panel here, not to _inPos.
    /// </summary>
    public Vector3 _originalPos;

    public override void Init()
    {
        base.Init();
       
    }

    public override void Hide(bool instant = false)
    {
        // determine position based on screen size
        Vector3 posOut = Vector3.Scale(_outPos, SCREEN_SIZE);
        // With the default _outPos of up, posOut is (0, 700, 0), so the panel parks one reference
        // height above its parent's origin.
        if (instant || _transitionOutTime <= 0f)
        {
            gameObject.SetActive(false);
            transform.localPosition = posOut;
        }
        else
        {
            // Stops any slide still running, such as a half-finished Show, so that two tweens
            // don't pull the panel in opposite directions.
            LeanTween.cancel(gameObject);
            LeanTween.moveLocal(gameObject, posOut, _transitionOutTime).setIgnoreTimeScale(true).setEase(_transitionOutEase).setDelay(_transitionOutDelay).setOnComplete(() =>
            {
                // The panel is deactivated only after the slide has finished, so it stays visible
                // while it moves out.
                gameObject.SetActive(false);
            });
        }
    }

    public override void Show(bool instant = false)
    {
        // The panel is activated before the tween starts so the slide-in can be seen.
        gameObject.SetActive(true);
        if (instant || _transitionInTime <= 0f)
        {
            transform.localPosition = _originalPos;
        }
        else
        {
            LeanTween.cancel(gameObject);
            LeanTween.moveLocal(gameObject, _originalPos, _transitionInTime).setIgnoreTimeScale(true).setEase(_transitionInEase).setDelay(_transitionInDelay);
        }
    }
}
