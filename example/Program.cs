// Plays the engine's part: builds a screen's objects as its scene would, runs its frames and clicks its buttons.
// Usage: dotnet run --project example -- "<screen>" [Key=Value ...] [Method[:argument] ...]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds each screen as its scene would; the tests reuse it.
public static class Screens
{
    // The root objects of the screen opened last.
    public static readonly List<GameObject> objects = new();

    // Stores each Key=Value pref (never "Purchasing"), opens the screen and runs 3 seconds of frames.
    public static MonoBehaviour Open(string screen, IEnumerable<string> prefs)
    {
        // Each pref is split at its first '=' only, so "Key=a=b" stores "a=b" under Key; a pref
        // with no '=' has no pair[1] and throws, which is why Main passes only arguments
        // containing '='.
        foreach (string[] pair in prefs.Select(pref => pref.Split('=', 2)))
        {
            if (pair[0] == "Purchasing")
            {
                Console.WriteLine("Purchasing: refused, every run is unpaid.");
            }
            else if (int.TryParse(pair[1], out int number))
            {
                PlayerPrefs.SetInt(pair[0], number);
            }
            else
            {
                PlayerPrefs.SetString(pair[0], pair[1]);
            }
        }
        // LoadLevel must come before the objects are built: it starts a fresh scene list, and only
        // behaviours added afterward join it, so building first would leave the new screen's
        // scripts out of every frame.
        Application.LoadLevel(screen);
        objects.Clear();
        MonoBehaviour script = screen == "Game Over" ? GameOver() : screen == "Level Selection" ? LevelSelection() : throw new ArgumentException("No screen named " + screen);
        // 3 seconds is 90 frames; the first runs Awake and Start of each active behaviour, so the
        // returned script has already set up its screen.
        Run(3);
        return script;
    }

    static GameOver GameOver()
    {
        GameOver script = Add("GameOver").AddComponent<GameOver>();
        // Panels that begin hidden are added inactive, and the three buttons hang under buttons,
        // so hiding buttons also drops them from Describe.
        script.crash = Add("crash", false);
        script.timeUp = Add("timeUp", false);
        script.levelComplete = Add("levelComplete", false);
        script.buttons = Add("buttons");
        script.restartButton = Add("restartButton", true, script.buttons);
        script.mainMenuButton = Add("mainMenuButton", true, script.buttons);
        script.nextButton = Add("nextButton", false, script.buttons);
        script.loading = Add("loading", false);
        script.earningTxt = Add("earningTxt").AddComponent<Text>();
        script.timeTxt = Add("timeTxt").AddComponent<Text>();
        script.levelSkippedDialog = Add("levelSkippedDialog", false);
        script.skippedLevelText = Add("skippedLevelText", true, script.levelSkippedDialog).AddComponent<Text>();
        script.NextButtonSkip = Add("NextButtonSkip", false);
        script.dialog = Add("dialog");
        // The dialog starts 10 units down; Describe prints y whenever it is not 0.
        script.dialog.transform.position.y = -10;
        script.levelCompleteClip = new AudioClip { name = "levelCompleteClip" };
        script.gameOverClip = new AudioClip { name = "gameOverClip" };
        return script;
    }

    static LevelSelection LevelSelection()
    {
        LevelSelection script = Add("LevelSelection").AddComponent<LevelSelection>();
        // Each of the 25 buttons, Level1 to Level25, gets an active child named lock as its only
        // child, which the tests read as the locked mark.
        script.levelButton = new Button[25];
        for (int i = 0; i < script.levelButton.Length; i++)
        {
            script.levelButton[i] = Add("Level" + (i + 1)).AddComponent<Button>();
            Add("lock", true, script.levelButton[i].gameObject);
        }
        script.unlockaddbutton = Add("unlockaddbutton");
        script.loading = Add("loading", false);
        script.levelIsLockedDialogAnimator = Add("levelIsLockedDialog", false).AddComponent<Animator>();
        script.skipDlg = Add("skipDlg", false);
        script.inSufficientCashDlg = Add("inSufficientCashDlg", false);
        return script;
    }

    // Runs the given seconds of frames, 30 a second.
    public static void Run(float seconds)
    {
        // Frames are whole: Run(1.9f) gives 57 frames and Run(0.2f) gives 6.
        for (int frame = 0; frame < Math.Round(seconds * 30); frame++)
        {
            MonoBehaviour.RunFrame(1f / 30);
        }
    }

    static GameObject Add(string name, bool active = true, GameObject parent = null)
    {
        GameObject gameObject = new(name);
        gameObject.SetActive(active);
        // Only roots go into objects; children are reached through their parent's transform.
        if (parent == null)
        {
            objects.Add(gameObject);
        }
        else
        {
            gameObject.transform.SetParent(parent.transform);
        }
        return gameObject;
    }
}

public static class Program
{
    /// <summary>
    /// GameOver is read as a string and all other keys as ints, so a key stored the other way
    /// prints the getter's default.
    /// </summary>
    static readonly string[] keys = { "GameOver", "Level", "UnlockedLevel", "Earning", "TotalEarning", "Time", "Music", "Sound", "RateUs", "Purchasing" };

    public static void Main(string[] args)
    {
        MonoBehaviour script = Screens.Open(args[0], args.Skip(1).Where(arg => arg.Contains('=')));
        Print(args[0]);
        foreach (string click in args.Skip(1).Where(arg => !arg.Contains('=')))
        {
            // A click "LoadLevel:Level12" calls LoadLevel with the string "Level12", and one
            // without ':' calls it with no arguments; GetMethod finds only public methods, and an
            // unknown name gives null, so Invoke throws.
            string[] parts = click.Split(':', 2);
            script.GetType().GetMethod(parts[0]).Invoke(script, parts.Skip(1).ToArray<object>());
            // Three more seconds let waits started by the click, such as a delayed level load, run
            // out before the state is printed.
            Screens.Run(3);
            Print(click);
        }
    }

    static void Print(string step)
    {
        Console.WriteLine("== " + step + "\nActive: " + Describe(Screens.objects)
            + "\nVolume " + AudioListener.volume + ", loaded \"" + Application.loadedLevelName + "\"\n"
            + string.Join(" ", keys.Select(key => key + "=" + (key == "GameOver" ? PlayerPrefs.GetString(key) : PlayerPrefs.GetInt(key)))));
    }

    // Each active object with what it shows, then its active children in brackets.
    static string Describe(IEnumerable<GameObject> gameObjects)
    {
        return string.Join(", ", gameObjects.Where(gameObject => gameObject.activeSelf).Select(gameObject =>
        {
            // Only active children are kept, so an inactive child hides its whole subtree.
            List<GameObject> children = Enumerable.Range(0, gameObject.transform.childCount).Select(i => gameObject.transform.GetChild(i).gameObject).Where(child => child.activeSelf).ToList();
            return gameObject.name
                + (gameObject.GetComponent<Text>() is Text text ? " \"" + text.text + "\"" : "")
                + (gameObject.GetComponent<Animator>() is Animator animator ? " IsDialogUp=" + animator.GetBool("IsDialogUp") : "")
                + (gameObject.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying ? " playing " + audio.clip.name : "")
                + (gameObject.transform.position.y != 0 ? " y=" + gameObject.transform.position.y : "")
                + (children.Count > 0 ? " [" + Describe(children) + "]" : "");
        }));
    }
}
