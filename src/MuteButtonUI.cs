/*
 * Keeps exactly one of the two buttons visible to match AudioManager's mute flag, and Toggle flips
 * that flag and then updates the buttons again.
 */
using UnityEngine;

public class MuteButtonUI : MonoBehaviour
{
	public GameObject _muteButton;
	public GameObject _unmuteButton;
	

	public void Start()
	{
		UpdateButtons();

	}

	public void Toggle()
	{
		// The click sound is played before the mute flag changes.
		AudioManager.Instance.PlayUIClick();
		
		AudioManager.Instance.ToggleMute();

		UpdateButtons();
	}

	public void UpdateButtons()
	{
		_muteButton.SetActive (!AudioManager.Instance._mute);
		_unmuteButton.SetActive (AudioManager.Instance._mute);

	}
}
