using UnityEngine;

/* @desc Singleton component turning the player's keys into actions of the player actor
 */
public class PlayerController : MonoBehaviour
{
    public static readonly string[] KEY_MAPPING_KEYS = { "MoveLeftKey", "MoveRightKey", "SwordLeftKey", "SwordRightKey", "CheckPointKey", "FullResetKey" };

    public PlayerActor _playerActor;
    public Sword _sword;
    public bool _allowControl;

    // Key mapping; the keys set on the component are the defaults
    public KeyCode _moveLeftKey = KeyCode.A;
    public KeyCode _moveRightKey = KeyCode.D;
    public KeyCode _swordLeftKey = KeyCode.LeftArrow;
    public KeyCode _swordRightKey = KeyCode.RightArrow;
    public KeyCode _checkPointKey = KeyCode.C;
    public KeyCode _fullResetKey = KeyCode.R;

    // Inventory shown on the HUD
    public int _maxPotions = 3;
    [SerializeField] protected int _potions;
    [SerializeField] protected int _coins;

    protected KeyCode[] _defaultKeys;
    protected IInteractable _interactionTarget;

    public static PlayerController Instance { get; protected set; }

    // @desc Potions carried; the HUD is told of each change
    public int _potionsCount
    {
        get { return _potions; }
        set
        {
            _potions = value;
            EventManager.onPlayerPotionsCountChanged.Dispatch(_potions);
        }
    }

    // @desc Money carried; the HUD is told of each change
    public int _money
    {
        get { return _coins; }
        set
        {
            _coins = value;
            EventManager.onPlayerMoneyChanged.Dispatch(_coins);
        }
    }

    protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Restore the saved key mapping over the defaults
        _defaultKeys = GetKeyMapping();
        KeyCode[] keys = GetKeyMapping();
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = (KeyCode)PlayerPrefs.GetInt(KEY_MAPPING_KEYS[i], (int)keys[i]);
        }
        SetKeyMapping(keys);
    }

    protected void Update()
    {
        if (!_allowControl)
        {
            return;
        }

        float moveDir = 0;
        if (Input.GetKey(_moveLeftKey))
        {
            moveDir -= 1;
        }
        if (Input.GetKey(_moveRightKey))
        {
            moveDir += 1;
        }
        _playerActor.Move(moveDir);

        if (Input.GetKeyDown(_swordLeftKey))
        {
            UseSword(-1);
        }
        if (Input.GetKeyDown(_swordRightKey))
        {
            UseSword(1);
        }
        if (Input.GetKeyDown(_checkPointKey))
        {
            RespawnPlayer();
        }
        if (Input.GetKeyDown(_fullResetKey))
        {
            GameplayUtils.RestartGame();
        }
    }

    // @desc Interact with the target in range, or else turn that way and attack
    protected void UseSword(float dir)
    {
        if (_interactionTarget != null && _interactionTarget.CanInteract())
        {
            _interactionTarget.Interact();
            return;
        }

        _playerActor.Face(dir);
        _playerActor.Attack();
    }

    public void SetInteractionTarget(IInteractable target)
    {
        _interactionTarget = target;
        target.OnInteractionRangeEntered();
    }

    public void RemoveInteractionTarget(IInteractable target)
    {
        if (_interactionTarget == target)
        {
            _interactionTarget = null;
        }
        target.OnInteractionRangeExited();
    }

    // @desc Send the player back to the entry point of the current area
    public void RespawnPlayer()
    {
        EventManager.RespawnPlayer.Dispatch(Main.Instance._entryPointId);
        _playerActor._rigidBody.velocity = Vector2.zero;
    }

    public void SaveKeyMapping()
    {
        KeyCode[] keys = GetKeyMapping();
        for (int i = 0; i < keys.Length; i++)
        {
            PlayerPrefs.SetInt(KEY_MAPPING_KEYS[i], (int)keys[i]);
        }
        PlayerPrefs.Save();
    }

    public void RestoreDefaultKeyMapping()
    {
        SetKeyMapping(_defaultKeys);
        SaveKeyMapping();
    }

    protected KeyCode[] GetKeyMapping()
    {
        return new KeyCode[] { _moveLeftKey, _moveRightKey, _swordLeftKey, _swordRightKey, _checkPointKey, _fullResetKey };
    }

    protected void SetKeyMapping(KeyCode[] keys)
    {
        _moveLeftKey = keys[0];
        _moveRightKey = keys[1];
        _swordLeftKey = keys[2];
        _swordRightKey = keys[3];
        _checkPointKey = keys[4];
        _fullResetKey = keys[5];
    }
}
