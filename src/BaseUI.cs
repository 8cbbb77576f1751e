using UnityEngine;

/* @desc Base for UI pieces that are shown and hidden, with the transition settings of the ones that animate
 */
public class BaseUI : MonoBehaviour
{
    public float _transitionInTime = 0.5f;
    public float _transitionOutTime = 0.5f;
    public float _transitionInDelay = 0f;
    public float _transitionOutDelay = 0f;
    public LeanTweenType _transitionInEase = LeanTweenType.easeOutBack;
    public LeanTweenType _transitionOutEase = LeanTweenType.easeInBack;

    protected virtual void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
    }

    public virtual void Show(bool instant = false)
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide(bool instant = false)
    {
        gameObject.SetActive(false);
    }
}
