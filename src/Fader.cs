/*
 * A single full-screen image whose alpha is tweened to 1 to cover the screen (FadeOut) and to 0 to
 * uncover it (FadeIn). The object stays active only while covered or fading. CrossFade chains the
 * two around a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour {
  public Image _image;

  public bool _shownOnStart = true;
  public bool _isFading = false;

  public static Fader Instance { get; protected set; }
  protected void Awake() {
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    if (_image == null) {
      _image = GetComponentInChildren<Image>();
    }

    gameObject.SetActive(_shownOnStart);
    UpdateFade(_shownOnStart ? 1 : 0);
  }

  /// <summary>
  /// The callback runs once the screen is fully covered, and waitTime becomes the delay before the
  /// fade back in.
  /// </summary>
  public void CrossFade(float outTime, float waitTime, float inTime, System.Action onFadeOutComplete = null, float delay = 0, System.Action onFadeInComplete = null) {
    Instance.FadeOut(outTime, delay, () => {
      onFadeOutComplete?.Invoke();
      Instance.FadeIn(inTime, waitTime, onFadeInComplete);
    });
  }

  public void FadeIn(float time, float delay = 0, System.Action onComplete = null) {
    // Cancelling with true runs a pending fade's completion callback before the new fade starts.
    LeanTween.cancel(gameObject, true);
    _isFading = true;
    // Starts from the current alpha, so an interrupted fade continues from where it stopped.
    LeanTween.value(gameObject, _image.color.a, 0, time).setDelay(delay).setOnUpdate(UpdateFade).setOnComplete(() => {
      _isFading = false;
      gameObject.SetActive(false);
      onComplete?.Invoke();
    });
  }

  public void FadeOut(float time, float delay = 0, System.Action onComplete = null) {
    LeanTween.cancel(gameObject, true);
    _isFading = true;
    // Activation waits until the delay has passed.
    LeanTween.value(gameObject, _image.color.a, 1, time).setDelay(delay).setOnStart(() => {
      gameObject.SetActive(true);
    }).setOnUpdate(UpdateFade).setOnComplete(() => {
      _isFading = false;
      onComplete?.Invoke();
    });
  }

  protected void UpdateFade(float t) {
    Color color = _image.color;
    color.a = t;
    _image.color = color;
  }
}
