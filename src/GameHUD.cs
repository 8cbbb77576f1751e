/*
 * Keeps the HUD labels in step with the player's stats. Awake registers one handler per
 * stat-change event, and OnDestroy unregisters the same handlers. Each handler ignores its
 * argument and reads the current values from PlayerController.Instance. Start calls every handler
 * once so the labels are filled before any event fires. Update rewrites the playtime label every
 * frame, but only while Main is in the Game state.
 */
using UnityEngine;

public class GameHUD : BaseScreenUI
{
    public TextUI _playtimeText;

    public TextUI _hpText;
    public TextUI _mpText;

    public TextUI _potionsText;

    public TextUI _baseAtkText;
    public TextUI _moneyText;

    protected override void Awake()
    {
        EventManager.onPlayerHpChanged.Register(OnHpChanged);
        EventManager.onPlayerMpChanged.Register(OnMpChanged);
        EventManager.onPlayerPotionsCountChanged.Register(OnPotionCountChanged);
        EventManager.onPlayerBaseAtkChanged.Register(OnBaseAtkChanged);
        EventManager.onPlayerMoneyChanged.Register(OnMoneyChanged);
        // The event handlers are registered before the base class Awake runs.
        base.Awake();
    }

    protected void Update()
    {
        if(Main.Instance._state == Main.GameState.Game)
        {
            _playtimeText.SetText(Main.Instance.GetPlaytime());
        }
    }

    protected void Start()
    {
        // The 0 passed here is never read; each handler pulls the live values itself.
        OnHpChanged(0);
        OnMpChanged(0);
        OnBaseAtkChanged(0);
        OnPotionCountChanged(0);
        OnMoneyChanged(0);
    }

    protected void OnDestroy()
    {
        EventManager.onPlayerHpChanged.Unregister(OnHpChanged);
        EventManager.onPlayerMpChanged.Unregister(OnMpChanged);
        EventManager.onPlayerPotionsCountChanged.Unregister(OnPotionCountChanged);
        EventManager.onPlayerBaseAtkChanged.Unregister(OnBaseAtkChanged);
        EventManager.onPlayerMoneyChanged.Unregister(OnMoneyChanged);
    }

    protected void OnHpChanged(int amount)
    {
        // Passes the current and maximum HP to the TextUI, which puts them into the format
        // placeholders taken from the label's own text.
        _hpText.SetText(PlayerController.Instance._playerActor._hp, PlayerController.Instance._playerActor._maxHP);
    }
    protected void OnMpChanged(float amount)
    {
        // MP is kept as a float and floored for display, so 12.9 shows as 12.
        _mpText.SetText(Mathf.FloorToInt(PlayerController.Instance._playerActor._mp), PlayerController.Instance._playerActor._maxMp);
    }
    protected void OnBaseAtkChanged(int amount)
    {
        // start with base
        int fullAtk = PlayerController.Instance._playerActor._baseAtk;

        // add weapon bonus
        if(PlayerController.Instance._playerActor._weapon != null)
        {
            // The weapon's power is added to the base value: a base of 5 with a weapon of 3 shows
            // 8. With no weapon, the base alone is shown.
            fullAtk += PlayerController.Instance._playerActor._weapon._attackPower;
        }

        // display
        _baseAtkText.SetText(fullAtk);
    }
    protected void OnPotionCountChanged(int amount)
    {
        _potionsText.SetText(PlayerController.Instance._potionsCount, PlayerController.Instance._maxPotions);
    }
    protected void OnMoneyChanged(int amount)
    {
        _moneyText.SetText(PlayerController.Instance._money);
    }
}
