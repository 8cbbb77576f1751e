// The start's engine part: boots the game's scenes and turns typed commands into frames, input, clicks on
// controls and contacts, as the engine and its player would; `look` prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Wait multiplies seconds by this to get a frame count, so "wait 0.5" runs Math.Round(30) = 30
    /// frames.
    /// </summary>
    public const int FRAMES_PER_SECOND = 60;

    /// <summary>
    /// Start clears this and the Application.quitting handler sets it. Wait stops early once it is
    /// set, and the console loop ends on it.
    /// </summary>
    public static bool Quit { get; private set; }

    static Host()
    {
        // A static constructor runs once per process, so this handler is subscribed once; later
        // Start calls only reset the flag.
        Application.quitting += () => Quit = true;
    }

    /// <summary>Starts the game anew, its PlayerPrefs kept in the given folder.</summary>
    public static void Start(string persistentDataPath)
    {
        // Cleared before the engine restarts, so a quit from an earlier run does not end the new
        // run at once.
        Quit = false;
        Engine.Reset(persistentDataPath);
        // The scene builders are added after Engine.Reset and before Engine.Boot runs.
        Scenes.Register();
        Engine.Boot();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so "press  space" with two spaces still gives two words. A
        // blank line gives none and returns "" without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // A missing word comes back null. float.Parse and Enum.Parse throw ArgumentNullException
        // on null, which the ArgumentException filter below catches.
        string arg = words.ElementAtOrDefault(1), value = words.ElementAtOrDefault(2);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Wait runs its own frames, so it returns here and skips the single frame at
                    // the end.
                    Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                // Input commands break out of the switch to reach the one Engine.Frame below, so
                // each costs exactly one frame.
                case "press": Engine.Press(Key(arg)); break;
                case "hold": Engine.Hold(Key(arg)); break;
                case "release": Engine.Release(Key(arg)); break;
                case "click": Engine.Press(KeyCode.Mouse0); break;
                case "ui":
                    // "name value" is tried first, so controls with a space in their name match:
                    // "ui stage 2" finds "stage 2". Otherwise "ui sfx 0.5" finds "sfx" and passes
                    // 0.5 on.
                    GameObject control = GameObject.Find(arg + " " + value) ?? GameObject.Find(arg);
                    if (control == null)
                    {
                        return "no control named " + arg + " on screen";
                    }
                    Use(control, value);
                    break;
                case "touch":
                case "untouch":
                    // The message names the first missing object, checking arg before value.
                    GameObject a = GameObject.Find(arg), b = GameObject.Find(value);
                    if (a == null || b == null)
                    {
                        return "no object named " + (a == null ? arg : value);
                    }
                    if (words[0] == "touch") { Engine.Touch(a, b); } else { Engine.Untouch(a, b); }
                    break;
                case "look":
                    // Returns before the frame, so looking never moves the game on.
                    return Look();
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            // Bad key names and unparsable numbers end here, and no frame runs.
            return "bad command: " + line;
        }
        // Every command that breaks out of the switch gets exactly one frame here.
        Engine.Frame();
        return "";
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest frame: 0.005 s gives 0 frames, and a negative time runs none.
        for (int i = (int)Math.Round(seconds * FRAMES_PER_SECOND); i > 0 && !Quit; i--)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The match ignores case, so "press Space" and "press space" are the same. An unknown name
    /// throws ArgumentException and ends as "bad command".
    /// </summary>
    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    // A click on a button, or a slider or toggle set to the value
    static void Use(GameObject control, string value)
    {
        // A slider is checked first, then a toggle, then a button. The toggle goes on only for the
        // exact word "on"; any other value, or none, turns it off.
        if (control.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (control.GetComponent<Toggle>() is Toggle toggle)
        {
            toggle.isOn = value == "on";
        }
        else
        {
            control.GetComponent<Button>().onClick.Invoke();
        }
    }

    static string Look()
    {
        var screen = new StringBuilder();
        // Each manager may be absent, for example before its scene exists, and then prints as "-",
        // "none" or fade 0.
        Main main = Main.Instance;
        StageManager stages = StageManager.Instance;
        AudioSource music = AudioManager.Instance != null ? AudioManager.Instance._bgmSource : null;
        Fader fader = Fader.Instance;
        // Lap and stage are shown counting from 1: a _lapCount of 0 and an _activeStage of 0 print
        // "lap 1" and "stage 1/3".
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture,
            "state {0}, lap {1}, stage {2}, scenes {3}, music {4}, fade {5:0.00}, time scale {6}",
            main != null ? main._state.ToString() : "-",
            Main._lapCount + 1,
            stages != null ? (stages._activeStage + 1) + "/" + stages._stages.Length : "-",
            string.Join(" + ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)),
            music != null && music.isPlaying ? music.clip.name : "none",
            fader != null && fader.gameObject.activeSelf ? fader._image.color.a : 0,
            Time.timeScale));
        // Only enabled texts with some alpha and non-empty text are listed, so hidden labels stay
        // out of the output.
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled && t.alpha > 0 && t.text.Length > 0))
        {
            // Line breaks and pos tags first become " / " so words stay apart, then every other
            // tag is removed: "HP<br><color=red>3</color>" gives "HP / 3".
            screen.AppendLine(text.name + ": " + Regex.Replace(Regex.Replace(text.text, "<(br|pos=[^>]*)>", " / "), "<[^>]*>", ""));
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.00}", slider.name, slider.value));
        }
        foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>())
        {
            screen.AppendLine(toggle.name + ": " + (toggle.isOn ? "on" : "off"));
        }
        // The sword's length is read from its x scale.
        foreach (BaseActor actor in Object.FindObjectsOfType<BaseActor>())
        {
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: at {1}, velocity {2}, facing {3}, hp {4}/{5}, {6}{7}",
                actor.name, actor.transform.position, actor._rigidBody.velocity, actor._facingDir, actor._hp, actor._maxHP,
                actor._isAlive ? "alive" : "dead",
                actor._weapon is Sword sword ? string.Format(CultureInfo.InvariantCulture, ", sword length {0:0.0}", sword.transform.localScale.x) : ""));
        }
        // TrimEnd drops the newline left by the last AppendLine.
        return screen.ToString().TrimEnd();
    }
}
