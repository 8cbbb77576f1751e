using UnityEngine;

/* @desc Shows a hint while the player is in its area, until Complete hides it for good
 */
public class TutorialTrigger : MonoBehaviour
{
    public TextUI _hint;
    public float _fadeTime = 0.25f;

    protected bool _isComplete;

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_isComplete)
        {
            _hint.FadeIn(_fadeTime);
        }
    }

    protected void OnTriggerExit2D(Collider2D collision)
    {
        if (!_isComplete)
        {
            _hint.FadeOut(_fadeTime);
        }
    }

    public void Complete()
    {
        if (_isComplete)
        {
            return;
        }

        _isComplete = true;
        _hint.FadeOut(_fadeTime);
    }
}
