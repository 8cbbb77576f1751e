// The game's scenes, built in code the way its Unity scenes hold them: each object with its components and the
// fields its scripts read wired before Awake, with placeholder clips, sprites and texts. Prefabs and data assets
// are made once, outside any scene, as the project's assets are.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityAtoms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These paths are the keys given to Engine.AddScene. SceneRef takes the scene name from the
    /// file name, so "Assets/Scenes/Level.unity" gives "Level".
    /// </summary>
    public const string BOOT = "Assets/Scenes/Boot.unity";
    public const string LEVEL = "Assets/Scenes/Level.unity";
    public const string CAVE = "Assets/Scenes/Cave.unity";

    // Layers: only the ground is on Default, which the actors' ground casts look for
    public const int IGNORE_RAYCAST_LAYER = 2;
    /// <summary>
    /// The player, its sword and its magic use this layer.
    /// </summary>
    public const int PLAYER_LAYER = 8;
    /// <summary>
    /// The enemy, the archer and its bow use this layer.
    /// </summary>
    public const int ENEMY_LAYER = 9;

    /// <summary>
    /// MakeAssets fills these four once, and the boot and level builders read them, so MakeAssets
    /// must run before any scene is built.
    /// </summary>
    static GameObject s_dooberPrefab;
    static GameObject s_boltPrefab;
    static DialogData s_blackSmithDialog;
    static DropTable s_enemyDrops;

    public static void Register()
    {
        // Runs before the scenes are added, because BuildBoot and BuildLevel read the statics it
        // sets.
        MakeAssets();
        Engine.AddScene(BOOT, BuildBoot);
        Engine.AddScene(LEVEL, BuildLevel);
        Engine.AddScene(CAVE, BuildCave);
    }

    static void MakeAssets()
    {
        // The doober prefab gets a dynamic body with gravity 1 and a "{0}" text hidden on Awake.
        s_dooberPrefab = Engine.Asset(() =>
        {
            GameObject doober = new GameObject("Doober");
            Body(doober, RigidbodyType2D.Dynamic);
            Add<TextDoober>(doober, d => d._text = Text("DooberText", doober.transform, "{0}", false));
            return doober;
        });
        s_boltPrefab = Engine.Asset(() =>
        {
            GameObject bolt = new GameObject("Bolt");
            // A gravity scale of 0 keeps the bolt flying straight instead of falling.
            Body(bolt, RigidbodyType2D.Dynamic, 0);
            Box(bolt, 0.5f, 0.25f, true);
            Add<SpriteRenderer>(bolt, s => s.sprite = new Sprite("Bolt"));
            Add<BaseProjectile>(bolt, b =>
            {
                // The bolt gives no impulse to its shooter and no knockback to its owner; only
                // what it hits is pushed back, by 5.
                b._attackImpulseForce = b._attackUpImpulseForce = b._ownerHitKnockback = 0;
                b._hitKnockback = 5;
            });
            return bolt;
        });
        // The coin prefab stays local because only the drop table below refers to it.
        GameObject coinPrefab = Engine.Asset(() =>
        {
            GameObject coin = new GameObject("Coin");
            Body(coin, RigidbodyType2D.Dynamic);
            Box(coin, 0.5f, 0.5f, true);
            Add<SpriteRenderer>(coin, s => s.sprite = new Sprite("Coin"));
            Add<BaseEntity>(coin);
            return coin;
        });

        s_enemyDrops = ScriptableObject.CreateInstance<DropTable>();
        // One entry with probability 1: each enemy using this table is given the coin.
        s_enemyDrops._drops = new[] { new DropTable.DropData { _prefab = coinPrefab, _probability = 1 } };

        s_blackSmithDialog = ScriptableObject.CreateInstance<DialogData>();
        // The blacksmith has three lines and three talk clips, read with the SequenceRepeat
        // scheme.
        s_blackSmithDialog._dialogScheme = DialogScheme.SequenceRepeat;
        s_blackSmithDialog._dialog = new[] { "Welcome, traveller.", "The dragon sleeps to the east.", "Touch its sword, if you dare." };
        s_blackSmithDialog._dialogSfx = Clips("BlackSmithTalk1", "BlackSmithTalk2", "BlackSmithTalk3");
    }

    // ---- boot scene: managers, the player, the camera and the UI ----

    static void BuildBoot()
    {
        GameObject audio = Make("AudioManager");
        // Each audio source lives on its own child object under AudioManager.
        AudioSource Source(string name) => Add<AudioSource>(Make(name, audio.transform));
        Add<AudioManager>(audio, a =>
        {
            a._bgmSource = Source("BGM");
            a._ambientBgmSource = Source("AmbientBGM");
            a._crossfadeBGM = Source("CrossfadeBGM");
            a._sfxSource = Source("SFX");
            a._titleSfx = Clip("TitleSfx");
            a._gameStartSfx = Clip("GameStartSfx");
            a._loseSfx = Clip("LoseSfx");
            a._winSfx = Clip("WinSfx");
            a._restartSfx = Clip("RestartSfx");
            a._titleMusic = Clip("TitleMusic");
            a._gameMusic = Clip("GameMusic");
            a._ambientSound = Clip("AmbientSound");
            a._winMusic = Clip("WinMusic");
            a._loseMusic = Clip("LoseMusic");
            a._uiClickSfx = Clips("UIClickSfx");
            a._uiTransition = Clips("UITransition");
        });

        GameObject fader = Make("Fader");
        // The fader's black image sits on the same object as the Fader itself.
        Add<Fader>(fader, f => f._image = Add<Image>(fader, i => i.color = Color.black));

        GameObject particles = Make("ParticleManager");
        ParticleSystem Particles(string name) => Add<ParticleSystem>(Make(name, particles.transform));
        Add<ParticleManager>(particles, p =>
        {
            p._playerHitParticles = Particles("PlayerHitParticles");
            p._enemyHitParticles = Particles("EnemyHitParticles");
            p._deathParticles = Particles("DeathParticles");
            p._healParticles = Particles("HealParticles");
        });

        Add<TextDooberManager>(Make("TextDooberManager"), t => t._dooberPrefab = s_dooberPrefab);

        // The player is placed at the origin with 5 hp and a dynamic body.
        PlayerActor player = Actor<PlayerActor>("Player", null, 0, 0, PLAYER_LAYER, 5, RigidbodyType2D.Dynamic);
        player._baseAtk = 1;
        // Two jump forces are listed to go with _maxNumJumps of 2.
        player._jumpForces = new[] { 8f, 6f };
        player._maxNumJumps = 2;
        player._canGlide = true;
        player._landSfx = Clips("LandSfx");
        player._liftSfx = Clips("LiftSfx");
        Add<SpriteAnimator>(player.gameObject, a =>
        {
            a._idleAnim = Anim("PlayerIdle", 2);
            a._moveAnim = Anim("PlayerRun", 4);
        });
        GameObject swordObject = Make("Sword", player.transform, 0, 0.5f, PLAYER_LAYER);
        // The 1 by 0.25 trigger box is shifted 0.75 along x, so it reaches past the player's side.
        Box(swordObject, 1, 0.25f, true, 0.75f);
        Add<SpriteRenderer>(swordObject, s => s.sprite = new Sprite("Sword"));
        Sword sword = Add<Sword>(swordObject, s =>
        {
            s._canDeflectProjectiles = true;
            s._hitSfx = Clips("SwordHitSfx");
        });
        GameObject magic = Make("Magic", player.transform, 0, 0.5f, PLAYER_LAYER);
        // Magic is turned 90° about y; the archer's bow below is turned -90°.
        magic.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // The sword is the weapon, and the bolt launcher, costing 25 mp, is the ability.
        player._weapon = sword;
        player._ability = Add<BaseProjectileLauncher>(magic, m =>
        {
            m._projectilePrefab = s_boltPrefab;
            m._mpCost = 25;
            m._attackImpulseForce = m._attackUpImpulseForce = 0;
        });
        Add<PlayerController>(player.gameObject, c =>
        {
            c._playerActor = player;
            // The controller is given the same Sword instance as the actor's _weapon.
            c._sword = sword;
        });

        CameraController cam = Add<CameraController>(Make("Camera"));
        // The camera sits at z -10, in front of the scene at z 0.
        cam.transform.position = new Vector3(0, 0, -10);

        Transform canvas = Make("Canvas").transform;

        GameObject titleScreen = Make("TitleScreen", canvas);
        GameObject titleLogo = Make("TitleLogo", titleScreen.transform);
        Text("TitleText", titleLogo.transform, "[Game Title]");
        // The title group animates the logo through its ScaleInUI.
        UIGroup title = Add<UIGroup>(titleScreen, g => g._uis.Add(Add<ScaleInUI>(titleLogo)));
        TextUI startLabel = Text("StartLabel", canvas, "Press any key to start");

        GameObject hudObject = Make("GameHUD", canvas);
        // Each HUD text carries a format with one or two placeholders for its numbers.
        GameHUD hud = Add<GameHUD>(hudObject, h =>
        {
            h._playtimeText = Text("Playtime", hudObject.transform, "{0}");
            h._hpText = Text("HP", hudObject.transform, "{0}/{1}");
            h._mpText = Text("MP", hudObject.transform, "{0}/{1}");
            h._baseAtkText = Text("Attack", hudObject.transform, "{0}");
            h._potionsText = Text("Potions", hudObject.transform, "{0}/{1}");
            h._moneyText = Text("Money", hudObject.transform, "{0}");
        });

        GameObject winScreen = Make("WinScreen", canvas);
        GameObject congrats = Make("CongratsImage", winScreen.transform);
        Add<WinUI>(winScreen, w =>
        {
            w._congratsImage = Add<ImageUI>(congrats, i => i._image = Add<Image>(congrats));
            w._congratsTexts = new[] { Text("CongratsText", winScreen.transform, "Congratulations!") };
            w._headerScreen = ScreenUI("WinHeader", winScreen.transform, "The dragon lets you go", Vector3.up);
            w._footerScreen = ScreenUI("WinFooter", winScreen.transform, "Thanks for playing", Vector3.down);
            w._PlaytimeText = Text("WinPlaytime", winScreen.transform, "{0}");
            w._restartText = Text("RestartText", winScreen.transform, "Click to play again", false);
        });
        // The win screen starts inactive, and Main keeps a reference to it as _winScreen.
        winScreen.SetActive(false);

        // Controls are named after the ui command that clicks them
        GameObject pauseButtons = Make("PauseButtons", canvas);
        PauseButtonUI pauseButtonUI = Add<PauseButtonUI>(pauseButtons);
        // Both buttons call the same Toggle.
        pauseButtonUI._pauseButton = Button("pause", pauseButtons.transform, pauseButtonUI.Toggle);
        pauseButtonUI._unpauseButton = Button("unpause", pauseButtons.transform, pauseButtonUI.Toggle);

        GameObject pauseObject = Make("PauseScreen", canvas);
        Transform p = pauseObject.transform;
        PauseScreenUI pause = Add<PauseScreenUI>(pauseObject);
        pauseButtonUI._pauseScreen = pause;
        pause._versionText = Text("Version", p, "Version {0}");
        pause._quitButton = Button("quit", p, pause.QuitGame);
        pause._moveLeft = Label("MoveLeftKey", p);
        pause._moveRight = Label("MoveRightKey", p);
        pause._swordLeft = Label("SwordLeftKey", p);
        pause._swordRight = Label("SwordRightKey", p);
        pause._checkpoint = Label("CheckpointKey", p);
        pause._fullReset = Label("FullResetKey", p);
        // These buttons are not stored anywhere; they are reached only through "ui assign-…"
        // commands.
        Button("assign-move-left", p, pause.AssignMoveLeft);
        Button("assign-move-right", p, pause.AssignMoveRight);
        Button("assign-sword-left", p, pause.AssignSwordLeft);
        Button("assign-sword-right", p, pause.AssignSwordRight);
        Button("assign-checkpoint", p, pause.AssignCheckpoint);
        Button("assign-full-reset", p, pause.AssignFullReset);
        Button("restore-keys", p, pause.RestoreDefaultMapping);
        // The value is set before the listener is added, so setting it to 1 here does not call
        // SetSFXVolume.
        pause._sfxSlider = Add<Slider>(Make("sfx", p), s => s.value = 1);
        pause._sfxSlider.onValueChanged.AddListener(pause.SetSFXVolume);
        // The sfx slider's end-of-drag event, as its event trigger wires it
        Button("sfx-drag-end", p, pause.OnSfxSliderDragEnd);
        pause._musicSlider = Add<Slider>(Make("music", p), s => s.value = 1);
        pause._musicSlider.onValueChanged.AddListener(pause.SetMusicVolume);
        pause._keyBindSfx = Clip("KeyBindSfx");
        pause._restoreDefaultSfx = Clip("RestoreDefaultSfx");
        pause._sfxTestClips = Clips("SfxTestClip");
        pause._predictiveCameraToggle = Toggle("predictive", p, true, pause.SetPredictiveCamera);
        pause._cameraShakeToggle = Toggle("shake", p, true, pause.SetCameraShake);
        pause._showMillisecondsToggle = Toggle("milliseconds", p, false, pause.SetShowMilliseconds);
        pause._showLapCounterToggle = Toggle("laps", p, false, pause.SetShowLapCounter);
        // Select's parameter is fresh for each button, so "stage 2" calls StageSelect(1).
        pause._stageSelectButtons = Enumerable.Range(0, 3).Select(stage =>
            Button("stage " + (stage + 1), p, () => pause.StageSelect(stage)).GetComponent<Button>()).ToArray();
        Button("website", p, GameplayUtils.OpenWebsite);

        GameObject muteButtons = Make("MuteButtons", canvas);
        MuteButtonUI mute = Add<MuteButtonUI>(muteButtons);
        mute._muteButton = Button("mute", muteButtons.transform, mute.Toggle);
        mute._unmuteButton = Button("unmute", muteButtons.transform, mute.Toggle);

        // Main is added last, once everything it points to exists.
        Add<Main>(Make("Main"), m =>
        {
            m._titleScreen = title;
            m._startLabel = startLabel;
            m._gameHUD = hud;
            m._winScreen = winScreen;
            m._gameStartSfx = Clip("GameStartSfx");
            m._winSfx = Clip("WinSfx");
            m._startingScene = SceneRef(LEVEL);
            m._camController = cam;
        });
    }

    // ---- level scene: three stages, the dragon's room, the blacksmith, enemies and props ----

    static void BuildLevel()
    {
        // The level's camera bounds run from x -20 to 100, with its ground centred at 40, 160
        // wide, and entry point 0 at x 0.
        AreaBase(-20, 100, 0, 0);
        // Entry point 1 at x 20 is where the cave's exit leads.
        EntryPoint(1, 20);

        GameObject platform = Make("Platform", null, 5, 2);
        // The box is offset by -0.25, so it spans y 1.5 to 2 and its top is at the platform's y.
        Box(platform, 3, 0.5f, false, 0, -0.25f);
        Add<PlatformEffector2D>(platform);

        GameObject tutorialObject = Make("TutorialTrigger", null, 22, 0, IGNORE_RAYCAST_LAYER);
        Box(tutorialObject, 4, 4, true);
        TutorialTrigger tutorial = Add<TutorialTrigger>(tutorialObject, t =>
            t._hint = Text("TutorialHint", tutorialObject.transform, "Touch the dragon's sword", false));

        string[] dragonLines = { "Hands off my sword!", "You again? Burn!", "Fine. Keep it, and go." };
        // The third stage gives the blacksmith an empty line.
        string[] blackSmithLines = { "Your sword grew longer!", "Longer still! Once more.", "" };
        GameObject[] stages = new GameObject[3];
        SwordTrigger[] swordTriggers = new SwordTrigger[3];
        for (int i = 0; i < stages.Length; i++)
        {
            // The setup lambda reads this per-iteration copy.
            int stage = i;
            // Stages stand at x 0, 30 and 60, so their sword triggers, at local x 25, are at world
            // x 25, 55 and 85.
            stages[i] = Make("Stage" + i, null, 30 * i, 0);
            GameObject trigger = Make("SwordTrigger" + i, stages[i].transform, 25, 0, IGNORE_RAYCAST_LAYER);
            Box(trigger, 1, 2, true);
            swordTriggers[i] = Add<SwordTrigger>(trigger, s =>
            {
                // Only the first stage's trigger links the tutorial.
                s._tutorial = stage == 0 ? tutorial : null;
                s._headSprite = new Sprite("DragonAngry");
                s._sfxVolume = 1;
                s._sfx = Clip("SwordTouchSfx");
                s._dialog = dragonLines[stage];
                s._dialogSfx = Clip("DragonLine" + stage);
                s._blackSmithDialog = blackSmithLines[stage];
                s._blackSmithDialogSfx = Clip("BlackSmithLine" + stage);
            });
        }

        GameObject dragonRoom = Make("DragonRoom");
        Add<StageManager>(Make("StageManager"), s =>
        {
            s._stages = stages;
            s._dragonRoom = dragonRoom;
        });

        // DragonRoom is at the origin, so the dragon stands at world x 5. Size 4 makes a 4 by 4
        // box raised by 2.
        Dragon dragon = Actor<Dragon>("Dragon", dragonRoom.transform, 5, 0, IGNORE_RAYCAST_LAYER, 99, RigidbodyType2D.Kinematic, 4);
        GameObject head = Make("DragonHead", dragon.transform);
        GameObject eyes = Make("DragonEyes", head.transform, 0, 1);
        // The fire sits 3 units behind and 1 up from the dragon's origin.
        GameObject fire = Make("DragonFire", dragon.transform, -3, 1);
        dragon._head = head.transform;
        dragon._headSpriteRenderer = Add<SpriteRenderer>(head);
        dragon._asleepSprite = new Sprite("DragonAsleep");
        dragon._awakeSprite = new Sprite("DragonAwake");
        dragon._eyes = eyes.transform;
        dragon._wakeSfx = Clips("DragonWakeSfx");
        dragon._fireSfx = Clips("DragonFireSfx");
        dragon._fireAnimator = Add<SpriteAnimator>(fire, a =>
        {
            a._renderer = Add<SpriteRenderer>(fire);
            a._anims = new[] { Anim("FireStart", 3) };
        });
        dragon._dialogUI = Dialog("DragonDialog", dragon.transform);
        dragon._swordTriggers = swordTriggers;
        // Both fields share one empty array.
        dragon._flavorAnims = dragon._interactAnims = new SpriteAnimData[0];

        GameObject greeting = Make("GreetingTrigger", dragonRoom.transform, -8, 0, IGNORE_RAYCAST_LAYER);
        Box(greeting, 2, 4, true);
        Add<GreetingTrigger>(greeting, g =>
        {
            g._greetingLines = new[] { "Who wakes me?", "Back so soon?", "This is your last chance." };
            g._greetingSfx = Clips("DragonGreeting0", "DragonGreeting1", "DragonGreeting2");
        });

        // The blacksmith's collider is a size-2 trigger on a kinematic body.
        BlackSmith blackSmith = Actor<BlackSmith>("BlackSmith", null, 3, 0, IGNORE_RAYCAST_LAYER, 10, RigidbodyType2D.Kinematic, 2, true);
        Add<SpriteAnimator>(blackSmith.gameObject, a => a._idleAnim = Anim("BlackSmithIdle", 2));
        blackSmith._dialogUI = Dialog("BlackSmithDialog", blackSmith.transform);
        blackSmith._dialogData = s_blackSmithDialog;
        blackSmith._flavorAnims = new[] { Anim("BlackSmithHammer", 3), Anim("BlackSmithWipe", 3) };
        blackSmith._interactAnims = new[] { Anim("BlackSmithWave", 2) };

        // This enemy hurts on touch and drops from the coin table.
        BaseEnemyActor enemy = Actor<BaseEnemyActor>("Enemy", null, 10, 0, ENEMY_LAYER, 3, RigidbodyType2D.Dynamic);
        enemy._hasTouchDamage = true;
        enemy._baseAtk = 1;
        enemy._dropTable = s_enemyDrops;

        BaseEnemyActor archer = Actor<BaseEnemyActor>("Archer", null, 15, 0, ENEMY_LAYER, 2, RigidbodyType2D.Dynamic);
        GameObject bow = Make("Bow", archer.transform, 0, 0.5f, ENEMY_LAYER);
        bow.transform.localRotation = Quaternion.Euler(0, -90, 0);
        // The archer shoots the same bolt prefab as the player's magic.
        archer._weapon = Add<BaseProjectileLauncher>(bow, b =>
        {
            b._projectilePrefab = s_boltPrefab;
            b._attackImpulseForce = 1;
            b._attackUpImpulseForce = 0;
        });

        // Leads to the cave's entry point 0.
        AreaExit("ExitToCave", -5, CAVE, 0);

        GameObject shrine = Make("Shrine", null, 8, 1);
        Add<Bobble>(Make("Gem", shrine.transform));
        Add<Spin>(Make("Star", null, 12, 3), s => s._spinSpeed = new Vector3(0, 0, 90));
        Add<Shaker>(Make("Rock", null, 14, 0), s => s._shakeIntensity = 0.1f);
        Add<LookAtPlayer>(Make("Statue", null, 18, 0));
        // The composite collider is added before CameraBounds on the same object.
        GameObject bounds = Make("CameraBounds", null, 40, 0, IGNORE_RAYCAST_LAYER);
        Add<CompositeCollider2D>(bounds);
        Add<CameraBounds>(bounds);
    }

    // ---- cave scene: a way back to the level ----

    static void BuildCave()
    {
        // The cave's bounds run from x 90 to 130, with entry point 0 at x 100, and its exit at x
        // 95 goes back to the level's entry point 1.
        AreaBase(90, 130, 100, 0);
        AreaExit("ExitToLevel", 95, LEVEL, 1);
    }

    // SceneHelper with its camera bounds, the ground, and entry point 0 at x
    static void AreaBase(float minX, float maxX, float x, float y)
    {
        GameObject helper = Make("SceneHelper");
        Add<SceneHelper>(helper, h =>
        {
            // The bounds' y limits run from -5 to 20 in every area.
            h._minBounds = Make("MinBounds", helper.transform, minX, -5).transform;
            h._maxBounds = Make("MaxBounds", helper.transform, maxX, 20).transform;
        });
        // The ground lies on the Default layer and reaches 20 past each bound. Being 1 high at y
        // -0.5, its top is at y 0: for the level that means centre 40, width 160.
        Box(Make("Ground", null, (minX + maxX) / 2, -0.5f), maxX - minX + 40, 1);
        EntryPoint(0, x, y);
    }

    static void EntryPoint(int id, float x, float y = 0)
    {
        // The id is also put in the object's name, so "EntryPoint1" holds id 1.
        Add<AreaEntryPoint>(Make("EntryPoint" + id, null, x, y), e => e._id = id);
    }

    static void AreaExit(string name, float x, string scene, int entryPointId)
    {
        GameObject exit = Make(name, null, x, 0, IGNORE_RAYCAST_LAYER);
        Box(exit, 1, 3, true);
        Add<AreaExitPoint>(exit, e =>
        {
            e._scene = SceneRef(scene);
            e._entryPointId = entryPointId;
        });
    }

    // ---- building blocks ----

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
    {
        GameObject go = new GameObject(name) { layer = layer };
        // The position is set after parenting, so x and y are relative to the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        // Setup runs right after AddComponent, before the component is returned.
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        return component;
    }

    // An actor standing with its feet at (x, y)
    static T Actor<T>(string name, Transform parent, float x, float y, int layer, int hp, RigidbodyType2D bodyType, float size = 1, bool trigger = false) where T : BaseActor
    {
        GameObject go = Make(name, parent, x, y, layer);
        Body(go, bodyType);
        // The box is raised by half its size so its bottom is at the feet: size 4 spans local y 0
        // to 4.
        Box(go, size, size, trigger, 0, size / 2);
        Add<SpriteRenderer>(go, s => s.sprite = new Sprite(name));
        return Add<T>(go, a =>
        {
            a._maxHP = hp;
            // The sprite and the death sound are named after the actor.
            a._deathSfx = Clips(name + "DeathSfx");
        });
    }

    static void Body(GameObject go, RigidbodyType2D bodyType, float gravityScale = 1)
    {
        Add<Rigidbody2D>(go, b =>
        {
            b.bodyType = bodyType;
            // The gravity scale defaults to 1; only the bolt passes 0.
            b.gravityScale = gravityScale;
        });
    }

    static void Box(GameObject go, float width, float height, bool isTrigger = false, float offsetX = 0, float offsetY = 0)
    {
        Add<BoxCollider2D>(go, b =>
        {
            b.size = new Vector2(width, height);
            b.offset = new Vector2(offsetX, offsetY);
            b.isTrigger = isTrigger;
        });
    }

    static TextUI Text(string name, Transform parent, string text, bool visibleOnAwake = true)
    {
        GameObject go = Make(name, parent);
        TextMeshProUGUI tmp = Add<TextMeshProUGUI>(go, t => t.text = text);
        // The TextUI wraps the TextMeshProUGUI on the same object.
        return Add<TextUI>(go, t =>
        {
            t._text = tmp;
            t._visibleOnAwake = visibleOnAwake;
        });
    }

    static TextMeshProUGUI Label(string name, Transform parent) => Add<TextMeshProUGUI>(Make(name, parent));

    static BaseScreenUI ScreenUI(string name, Transform parent, string text, Vector3 outPos)
    {
        GameObject go = Make(name, parent);
        Text(name + "Text", go.transform, text);
        // The header and footer are given up and down as their out positions.
        return Add<BaseScreenUI>(go, s => s._outPos = outPos);
    }

    static DialogUI Dialog(string name, Transform parent)
    {
        // Dialogs sit 3 units above their owner.
        GameObject go = Make(name, parent, 0, 3);
        return Add<DialogUI>(go, d =>
        {
            d._dialogIndicator = Make(name + "Indicator", go.transform);
            d._text = Add<TextMeshProUGUI>(Make(name + "Text", go.transform));
            d._talkSfx = Clips(name + "TalkSfx");
        });
    }

    static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        // Button returns the GameObject, so callers that need the Button itself call GetComponent.
        Add<Button>(go, b => b.image = Add<Image>(go)).onClick.AddListener(onClick);
        return go;
    }

    static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<bool> onValueChanged)
    {
        // As with the sliders, isOn is set before the listener is added, so the start value does
        // not call the handler.
        Toggle toggle = Add<Toggle>(Make(name, parent), t => t.isOn = isOn);
        toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    static AudioClip Clip(string name) => new AudioClip(name);
    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, Clip);

    /// <summary>
    /// Frames are named after the animation, counting from 1: ("PlayerRun", 4) gives PlayerRun1 to
    /// PlayerRun4.
    /// </summary>
    static SpriteAnimData Anim(string name, int frames) => new SpriteAnimData
    {
        _name = name,
        _frames = Enumerable.Range(1, frames).Select(i => new Sprite(name + i)).ToArray(),
    };

    // A SceneField as the inspector fills it: its serialized path and name
    static SceneField SceneRef(string path)
    {
        var scene = new SceneField();
        const BindingFlags FIELD = BindingFlags.NonPublic | BindingFlags.Instance;
        // The private fields are found by name. If either is renamed, GetField returns null and
        // SetValue throws.
        typeof(SceneField).GetField("_scenePath", FIELD).SetValue(scene, path);
        typeof(SceneField).GetField("_sceneName", FIELD).SetValue(scene, Path.GetFileNameWithoutExtension(path));
        return scene;
    }
}
