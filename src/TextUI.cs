/*
 * Wraps a TMP text component. The text it holds when Init first runs is kept as a string.Format
 * template, which SetText fills. It also offers alpha fades, color changes that keep the current
 * alpha, and a random flicker.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

// mangages a text object
public class TextUI : MonoBehaviour
{
	public TMP_Text _text;

    public bool _visibleOnAwake = true;

	protected string _formatting = "";

	protected void Awake()
	{
        // With no component assigned, it falls back to the TMP_Text on the same object.
        if(_text == null)
        {
            _text = GetComponent<TMP_Text>();
        }


        // An object that starts hidden is deactivated with alpha at zero, so a later FadeIn starts
        // from fully transparent.
        gameObject.SetActive(_visibleOnAwake);
        SetAlpha(_visibleOnAwake ? 1f : 0f);

        

        Init();
    }

    /// <summary>
    /// Init captures the template only once. After SetText the text has been overwritten, and a
    /// second capture would lose the placeholders.
    /// </summary>
    protected bool _initialized;
    public void Init()
    {
        if(_initialized) { return; }
        _initialized = true;

        // For example, a label holding "{0}/{1}" becomes "30/50" after SetText(30, 50).
        _formatting = _text.text;
    }

    /// <summary>
    /// Writes the text directly and leaves the stored template unchanged.
    /// </summary>
    public void SetTextOverride(string txt)
    {
        _text.text = txt;
    }

	public void SetText(params object[] args)
	{
        // Calling Init here covers SetText running before Awake.
        Init();

		_text.text = string.Format(_formatting, args);
	}

    public void FadeOut(float time, float delay = 0f, Action onComplete = null)
    {
        // The true flag makes a cancelled fade run its completion callback.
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

        SetAlpha(0);

        LeanTween.value(gameObject, 0f, 1f, time).setDelay(delay).setOnStart(() => gameObject.SetActive(true)).setOnUpdate(SetAlpha).setOnComplete(() =>
        {
            SetAlpha(1);
            if(onComplete != null) { onComplete(); }
        });
    }

    public void SetAlpha(float t)
    {
        _text.alpha = t;
    }

    public void SetTextColor(Color c, bool replaceAlpha = false)
    {
        if (!replaceAlpha)
        {
            // Keeping the current alpha means a color change in the middle of a fade does not make
            // the text pop to full opacity.
            c.a = _text.alpha;
        }
        _text.color = c;
    }

    // flashy, over and over
    public void Flicker(float duration = 1f, Action onComplete = null)
    {
        StartCoroutine(HandleFlickering(duration, onComplete));
    }

    public IEnumerator HandleFlickering(float duration, Action onComplete = null)
    {
        float t = 0f;
        // Each frame the text is either fully shown or fully hidden, with even odds, until the
        // scaled time that has passed reaches duration.
        while (t < duration)
        {
            t += Time.deltaTime;
            _text.alpha = UnityEngine.Random.value > 0.5f ? 1f : 0f;

            yield return new WaitForEndOfFrame();
        }
        // The text always ends fully visible.
        _text.alpha = 1f;
        
        if (onComplete != null)
        {
            onComplete();
        }

    }
}
