/*
 * Single-instance pause toggle. It owns the _isPaused flag that other UI reads through Instance,
 * shows or hides the pause screen, and swaps which of the two buttons is shown.
 */
using UnityEngine;

public class PauseButtonUI : MonoBehaviour
{
	public static PauseButtonUI Instance { get; protected set; }

	public GameObject _pauseButton;
	public GameObject _unpauseButton;

	public BaseScreenUI _pauseScreen;

	public bool _isPaused;

	protected void Awake()
	{
		// The first instance stays; any later one destroys itself.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;

		// start hidden
		_pauseScreen.Hide(instant: true);

	}

	public void Start()
	{
		UpdateButtons();

	}

	public void Toggle()
	{
		AudioManager.Instance.PlayUIClick();

		// The flag is flipped before Show or Hide runs, so the pause screen's handlers already see
		// the new state.
		_isPaused = !_isPaused;

		if (_isPaused)
		{
			_pauseScreen.Show();
		}
		else
		{
			_pauseScreen.Hide();
		}

		UpdateButtons();
	}

	public void UpdateButtons()
	{
		_pauseButton.SetActive (!_isPaused);
		_unpauseButton.SetActive (_isPaused);
	}
}
