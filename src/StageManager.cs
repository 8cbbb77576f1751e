/*
 * Shows each stage up to the active one, hides the rest, and places a room object one spacing past
 * the active stage. The static _resetStage outlives scene reloads and picks the starting stage in
 * Awake.
 */
using UnityEngine;
public class StageManager : MonoBehaviour
{
    public static int _resetStage = 0;

    public float _stageSpacing = 30f;
    public GameObject _dragonRoom;

    public GameObject[] _stages;
    public int _activeStage;
    public bool _stageComplete = false;

    public static StageManager Instance { get; protected set; }
    public bool isLastStage { get { return _activeStage == _stages.Length - 1; } }

    protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        SetStage(_resetStage);
    }

    public void SetStage(int stageNum)
    {
        // Clamping keeps the index in range: with three stages, TransitionToNextStage from 2 stays
        // at 2, and active stage 1 puts the room at x = 60 with 30 spacing.
        _activeStage = Mathf.Clamp(stageNum, 0, _stages.Length - 1);

        // Show all stages from [0.._activeStage] inclusive
        for (int i = 0; i < _stages.Length; i++)
        {
            _stages[i].SetActive(i <= _activeStage);
        }

        // Show shrine room relative to current stage
        _dragonRoom.transform.position = Vector3.right * _stageSpacing * (_activeStage + 1);
    }

    public void TransitionToNextStage()
    {
        SetStage(_activeStage + 1);
    }
}
