/*
 * Runs the win sequence each time the object is enabled. The congratulation image and texts fade
 * out after a delay. The header and footer snap off-screen and then slide in. The restart text
 * fades in after _restartTextDelay, and once that fade finishes Main is told the game is complete.
 * Start fills the playtime label once.
 */
using UnityEngine;

public class WinUI : MonoBehaviour
{
    public float _congratsFadeDelay = 3f;
    public float _congrataFadeTime = 2f;

    public ImageUI _congratsImage;
    public TextUI[] _congratsTexts;
    public BaseScreenUI _headerScreen;
    public BaseScreenUI _footerScreen;

    public TextUI _PlaytimeText;
    public TextUI _restartText;

    public float _restartTextDelay = 10f;

    protected void OnEnable()
    {
        // The image and the texts use the same time and delay, so with the defaults they all fade
        // together from 3 s to 5 s.
        _congratsImage.FadeOut(_congrataFadeTime, _congratsFadeDelay);

        for (int i = 0; i < _congratsTexts.Length; ++i)
        {
            _congratsTexts[i].FadeOut(_congrataFadeTime, _congratsFadeDelay);

        }


        // move from edges
        _headerScreen.Hide(true);
        // Snapping off-screen first means each Show slides in from the edge.
        _footerScreen.Hide(true);

        _headerScreen.Show();
        _footerScreen.Show();

        // fade in restart text, then complete the game
        _restartText.FadeIn(1f, _restartTextDelay, () =>
        {
            // With the defaults, this runs about 11 s after enable: a 10 s delay plus a 1 s fade.
            Main.Instance.CompleteGame();

        });
    }

    protected void Start()
    {
        _PlaytimeText.SetText(Main.Instance.GetPlaytime());
    }
}
