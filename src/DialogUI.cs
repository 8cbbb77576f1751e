using System.Collections;
using TMPro;
using UnityEngine;


/// <summary>
/// Pops one line of text in and out by scaling; the same text object is reused for every dialog.
/// </summary>
public class DialogUI : MonoBehaviour
{
    // lays out the ui
    public GameObject _dialogIndicator;
    public TextMeshProUGUI _text;

    // sfx that get played while dialog is typed out
    public AudioClip[] _talkSfx;

    // text animation
    public float _showTime = 0.33f;
    public float _timePerChar = 0.1f;
    public float _talkSfxVolume = 0.5f;


    protected string _dialog;
    protected Coroutine _textTransition;
        

    // starts out invisible
    public void Awake()
    {
        _text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Null or empty text is ignored and leaves the current dialog as it was.
    /// </summary>
    public void ShowDialog(string dialog)
    {
        // cache
        if(dialog == null || dialog == string.Empty)        
        {
            // no text!
            return;
        }
        _dialog = dialog;

        // set the text and ready anim
        _text.text = _dialog;
        _text.gameObject.SetActive (true);      // make visible and live
        // Starts at a tenth of full size so the easeOutBack tween overshoots and settles at one.
        _text.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);   // pulse to small

        // start anim
        LeanTween.cancel(_text.gameObject);
        LeanTween.scale(_text.gameObject, Vector3.one, _showTime).setEase(LeanTweenType.easeOutBack);
        
        
    }

    // we wait a bit after the text pops in
    protected IEnumerator HandleTextTransition()
    {
        // wait until the text is pretty much done bouncing in
        yield return new WaitForSeconds(_showTime);
    }



   
    public void Hide()
    {
        if(_text == null || _text.gameObject == null) { return; }

        LeanTween.cancel(_text.gameObject);

        LeanTween.scale(_text.gameObject, new Vector3(0.1f, 0.1f, 0.1f), _showTime)
            .setEase(LeanTweenType.easeInBack)
            .setOnComplete(() =>
            {
                // Deactivated only when the shrink ends; a ShowDialog before then cancels this
                // tween and the text stays visible.
                _text.gameObject.SetActive(false);
            });
    }
}
