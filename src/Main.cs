using UnityAtoms;
using UnityEngine;
using UnityEngine.SceneManagement;

/* @desc Singleton component for handling high-level and cross-cutting concerns for the entire program
 */
public class Main : MonoBehaviour
{
    /// <summary>
    /// The value 0 means the first load of the starting scene. Anything else reloads that build
    /// index instead.
    /// </summary>
    public static int s_sceneToLoad = 0;    // 0 for first load send to start, for respawning, which scene to go back to last indexed
    public static int _lapCount = 0;
    public static float _totalLapTime = 0;

    public BaseUI _titleScreen;
    public TextUI _startLabel;
    public BaseUI _gameHUD;
    public GameObject _winScreen;
    public AudioClip _gameStartSfx;
    public AudioClip _winSfx;

    public float _gameStartSfcVolume = 0.5f;
    public float _winSfxVolume = 0.5f;
    public float _transitionFadeTime = 0.5f;

    public SceneField _startingScene;
    public bool _isLoading { get; protected set; }
    protected int _loadedSceneIndex;
    protected Scene _loadedScene;
    protected float _initWaitTimer = 1f;
    public int _entryPointId;
    public CameraController _camController;

    public GameState _state;

    // Time tracking
    public float _playtime;

    // Time tracking settings
    public bool _showMilliseconds;
    public bool _showLapCounter;
    public static string MILLISECONDS_KEY = "Milliseconds";
    public static string LAP_COUNTER_KEY = "LapCounter";

    public static Main Instance { get; protected set; }

    public enum GameState
    {
        Loading,
        Title,
        Game,
        Ending,
        Complete,
        Restarting
    }

    protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Subscribing here records each additively loaded scene, which is later used for
        // unloading.
        SceneManager.sceneLoaded += OnSceneLoaded;

        // The HUD stays hidden until StartGame shows it.
        _gameHUD.Hide(true);
    }

    protected void Start()
    {
        _camController._followTarget = PlayerController.Instance._playerActor;

        // First load
        if (s_sceneToLoad == 0)
        {
            LoadScene(_startingScene);
        }
        // Special case of only reloading the current scene on respawns
        else
        {
            StartCoroutine(HandleSceneTransition(s_sceneToLoad));
        }

        AudioManager.Instance.PlayTitle();
        Fader.Instance.FadeIn(_transitionFadeTime);

        // Restore time settings
        RestoreSettings();
    }

    // @desc Transition between scenes using fader
    public void TransitionToScene(int sceneIndex)
    {
        _isLoading = true;
        Fader.Instance.FadeOut(_transitionFadeTime, 0, () =>
        {
            StartCoroutine(HandleSceneTransition(sceneIndex));
        });
    }

    // @desc Transition between specific scenes at specific spawn point
    public void TransitionToScene(string scene, int entryPointId)
    {
        _isLoading = true;
        _entryPointId = entryPointId;
        Fader.Instance.FadeOut(_transitionFadeTime, 0, () =>
        {
            LoadScene(scene);
        });
    }

    public void LoadScene(string scene)
    {
        StartCoroutine(HandleSceneTransition(scene));
    }

    // @desc Loading coroutine to wait until old scene is unloaded first before async loading the new scene
    protected System.Collections.IEnumerator HandleSceneTransition(int sceneIndex)
    {
        // Index 0 is treated as nothing to unload, because it is the main scene that stays loaded.
        if (_loadedSceneIndex != 0)
        {
            AsyncOperation unload = SceneManager.UnloadSceneAsync(_loadedScene);
            yield return new WaitUntil(() => unload.isDone);
        }

        // The event fires after the old scene is gone and before the new one loads.
        EventManager.onSceneChanged.Dispatch();

        AsyncOperation loadOp = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
        yield return new WaitUntil(() => loadOp.isDone);
    }

    // @desc Loading coroutine to wait until old scene is unloaded first before async loading the new scene
    protected System.Collections.IEnumerator HandleSceneTransition(string sceneName)
    {
        if (_loadedSceneIndex != 0)
        {
            AsyncOperation unload = SceneManager.UnloadSceneAsync(_loadedScene);
            yield return new WaitUntil(() => unload.isDone);
        }

        EventManager.onSceneChanged.Dispatch();

        AsyncOperation loadOp = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        yield return new WaitUntil(() => loadOp.isDone);
    }

    protected void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        _loadedScene = scene;
        _loadedSceneIndex = _loadedScene.buildIndex;
        // A transition faded the screen out before loading, so it fades back in now.
        if (_isLoading)
        {
            Fader.Instance.FadeIn(_transitionFadeTime);
        }
        // _isLoading is cleared here, once the new scene has loaded, which lets exit points
        // trigger again.
        _isLoading = false;
    }

    protected void Update()
    {
        // Setup main switch statement for different system states
        switch (_state)
        {
            case GameState.Loading:
                _initWaitTimer -= Time.deltaTime;
                if (_initWaitTimer <= 0)
                {
                    _state = GameState.Title;
                }
                break;

            case GameState.Title:
                // Title returns early, so entities are not updated while the title is showing.
                if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
                {
                    StartGame();
                }
                return;

            // Update timer and player input
            case GameState.Game:
                _playtime += Time.deltaTime;
                // The lap total is static and keeps counting across restarts, while _playtime
                // resets with a new Main.
                _totalLapTime += Time.deltaTime;
                break;

            case GameState.Complete:
                if (Input.GetMouseButtonDown(0))
                {
                    _state = GameState.Restarting;
                    Fader.Instance.FadeOut(1.0f, 0.5f, () =>
                    {
                        GameplayUtils.RestartGame();
                    });
                }
                // Complete also skips the entity updates. The Restarting state prevents the fade
                // from starting twice.
                return;
        }

        // Update all (alive) entities
        for (int i = 0; i < BaseEntity.s_allEntities.Count; i++)
        {
            BaseEntity.s_allEntities[i].TriggerUpdate();
        }
    }

    protected void FixedUpdate()
    {
        // Update all (alive) entities
        for (int i = 0; i < BaseEntity.s_allEntities.Count; i++)
        {
            BaseEntity.s_allEntities[i].TriggerFixedUpdate();
        }
    }

    protected void LateUpdate()
    {
        // Update all (alive) entities
        for (int i = 0; i < BaseEntity.s_allEntities.Count; i++)
        {
            BaseEntity.s_allEntities[i].TriggerLateUpdate();
        }
    }

    public void StartGame()
    {
        _titleScreen.Hide(false);
        _gameHUD.Show(false);
        _startLabel.FadeOut(0.5f, 0f);

        _state = GameState.Game;

        // Allow user input now
        PlayerController.Instance._allowControl = true;

        AudioManager.Instance.PlayOneShot(_gameStartSfx, _gameStartSfcVolume);
        EventManager.onGameStarted.Dispatch();
    }

    public void EndGame()
    {
        _state = GameState.Ending;
        _gameHUD.Hide(false);

        Fader.Instance.CrossFade(1, 0, 1, () =>
        {
            _winScreen.gameObject.SetActive(true);
            AudioManager.Instance.PlayOneShot(_winSfx, _winSfxVolume);
            AudioManager.Instance.CrossFadeMusic(null);
        });
    }

    public void CompleteGame()
    {
        _state = GameState.Complete;
        // The lap count increments only on completion. The display shows _lapCount + 1 as the
        // current lap.
        _lapCount++;
    }

    // @desc Get formatted string to display in game for current playtime
    public string GetPlaytime()
    {
        // Ending and Complete shrink the text to 70%. When a non-zero reset stage is used it is
        // shown one-based, so stage 2 shows as (3).
        return string.Format("<size={0}%>{1}{2}</size>{3}",
            (_state == GameState.Ending || _state == GameState.Complete) ? 70 : 100,
            StageManager._resetStage == 0 ? string.Empty : string.Format("<color=#FFFF00>({0}) ", StageManager._resetStage + 1),
            GetTimeString(_playtime),
            GetLapCounter());
    }

    // @desc Get formatted string for time
    public string GetTimeString(float time)
    {
        int min = Mathf.FloorToInt(time / 60);
        if (_showMilliseconds)
        {
            // With milliseconds on, 125.5 seconds formats as 2:05.500. With them off it shows
            // 2:05.
            float sec = time % 60f;
            return string.Format("{0}:{1:00.000}", min, sec);
        }
        else
        {
            int sec = Mathf.FloorToInt(time % 60);
            return string.Format("{0}:{1:D2}", min, sec);
        }
    }

    // @desc Return a lap counter with relevant formatting/sizing
    public string GetLapCounter()
    {
        if (!_showLapCounter)
        {
            return string.Empty;
        }
        else
        {
            return string.Format("{0}Lap: {1} - Total: {2}",
            (_state == GameState.Ending || _state == GameState.Complete) ? "<br><size=40%>" : "<pos=35%>",
            _lapCount + 1,
            GetTimeString(_totalLapTime));
        }
    }

    public void RestoreSettings()
    {
        // Both display settings are stored as 1 or 0 and default to off.
        _showMilliseconds = PlayerPrefs.GetInt(MILLISECONDS_KEY, 0) == 1;
        _showLapCounter = PlayerPrefs.GetInt(LAP_COUNTER_KEY, 0) == 1;
    }

    // @desc Toggle milliseconds display
    public void SaveShowMilliseconds(bool show)
    {
        _showMilliseconds = show;
        PlayerPrefs.SetInt(MILLISECONDS_KEY, _showMilliseconds ? 1 : 0);
        PlayerPrefs.Save();
    }

    // @desc Toggle Lap Counter display
    public void SaveShowLaps(bool show)
    {
        _showLapCounter = show;
        PlayerPrefs.SetInt(LAP_COUNTER_KEY, _showLapCounter ? 1 : 0);
        PlayerPrefs.Save();
    }
}
