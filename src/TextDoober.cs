/*
 * Short-lived floating text entity. It moves freely under physics while it fades in, freezes once
 * the transition ends, waits stayTime, then starts fading out and calls TriggerKill. With the
 * defaults and a stayTime of 1, it freezes at 0.33 s and starts fading at 1.33 s.
 */
using UnityEngine;

public class TextDoober : BaseEntity
{
    public TextUI _text;

    public float _transitionTime = 0.33f;

    public void Display(string txt, Color c, float stayTime)
    {
        // let it move freely
        _rigidBody.bodyType = RigidbodyType2D.Dynamic;

        // make text
        _text.SetTextColor(c);
        _text.SetText(txt);
        _text.FadeIn(_transitionTime);

        // freeze after a bit
        LeanTween.delayedCall(_transitionTime, () =>
        {
            // Making the body Static stops all further physics movement.
            _rigidBody.bodyType = RigidbodyType2D.Static;

            // start fade soon
            LeanTween.delayedCall(stayTime, () =>
            {
                // TriggerKill is called right after the fade-out starts, without waiting for it to
                // finish.
                _text.FadeOut(_transitionTime);

                // delete
                TriggerKill();
            });
        });
    }
}
