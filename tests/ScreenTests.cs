/*
 * Drives the two screens through Screens.Open and checks what they leave in the stub engine: which
 * objects are active, texts, the playing clip, dialog positions, the loaded level name and the
 * prefs. Each helper clears PlayerPrefs first, so a test sees only the prefs it passes. Waits are
 * run with Screens.Run, and its whole-frame counts decide the timing checks. Clicks are made by
 * calling the screen's public methods directly.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.PlayerPrefs;

// The engine's state is static, so all tests stay in this one class and run one at a time.
public class ScreenTests
{
    const string Complete = "GameOver=LevelComplete";

    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the static timeScale, which the
    /// skipped-level test sets to 0.
    /// </summary>
    public ScreenTests() => Time.timeScale = 1;

    static GameOver GameOver(params string[] prefs)
    {
        // Prefs are static and screens write to them (UnlockedLevel, TotalEarning), so without
        // this one opening would leak into the next.
        DeleteAll();
        return (GameOver)Screens.Open("Game Over", prefs);
    }

    static LevelSelection LevelSelection(params string[] prefs)
    {
        DeleteAll();
        return (LevelSelection)Screens.Open("Level Selection", prefs);
    }

    static string Playing(MonoBehaviour script) => script.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying ? audio.clip.name : null;

    /// <summary>
    /// The lock child, at index 0, is active exactly when the level is shown as locked.
    /// </summary>
    static bool Locked(LevelSelection screen, int level) => screen.levelButton[level - 1].transform.GetChild(0).gameObject.activeSelf;

    [Fact]
    public void LevelCompleteUnlocksTheNextLevelAndAddsTheEarning()
    {
        // Finishing level 4 with 4 unlocked raises UnlockedLevel to 5, and TotalEarning 300 plus
        // Earning 50 gives 350.
        GameOver screen = GameOver(Complete, "Level=4", "UnlockedLevel=4", "Earning=50", "TotalEarning=300", "Time=42");
        Assert.True(screen.levelComplete.activeSelf);
        Assert.True(screen.nextButton.activeSelf);
        Assert.Equal("levelCompleteClip", Playing(screen));
        Assert.Equal(5, GetInt("UnlockedLevel"));
        Assert.Equal(350, GetInt("TotalEarning"));
        Assert.Equal(" $ 50", screen.earningTxt.text);
        Assert.Equal(" 42 Sec", screen.timeTxt.text);

        // Replaying an earlier level must not lower UnlockedLevel.
        GameOver(Complete, "Level=2", "UnlockedLevel=4");
        Assert.Equal(4, GetInt("UnlockedLevel"));

        // Level 25 is the last of the 25 buttons, so no next button is shown.
        Assert.False(GameOver(Complete, "Level=25").nextButton.activeSelf);
    }

    [Fact]
    public void CrashAndTimeUpShowTheirPanelAndStillAddTheEarning()
    {
        // Other shows neither panel and plays nothing, yet the earning is still added.
        foreach (string result in new[] { "Crash", "TimeUp", "Other" })
        {
            GameOver screen = GameOver("GameOver=" + result, "Earning=50", "TotalEarning=300");
            Assert.Equal(result == "Crash", screen.crash.activeSelf);
            Assert.Equal(result == "TimeUp", screen.timeUp.activeSelf);
            Assert.False(screen.levelComplete.activeSelf);
            Assert.Equal(result == "Other" ? null : "gameOverClip", Playing(screen));
            Assert.Equal(350, GetInt("TotalEarning"));
        }
    }

    [Fact]
    public void LevelSkippedShowsTheSkipDialogAndRestartsTime()
    {
        // Set before opening to check that the screen puts timeScale back to 1.
        Time.timeScale = 0;
        GameOver screen = GameOver("GameOver=LevelSkipped", "Level=7", "UnlockedLevel=7");
        Assert.False(screen.buttons.activeSelf);
        Assert.False(screen.timeTxt.gameObject.activeSelf);
        Assert.False(screen.earningTxt.gameObject.activeSelf);
        Assert.True(screen.levelSkippedDialog.activeSelf);
        Assert.True(screen.NextButtonSkip.activeSelf);
        Assert.Equal("You Have Skip Level No 7", screen.skippedLevelText.text);
        Assert.Equal(8, GetInt("UnlockedLevel"));
        Assert.Equal(1, Time.timeScale);

        GameOver("GameOver=LevelSkipped", "Level=2", "UnlockedLevel=4");
        Assert.Equal(4, GetInt("UnlockedLevel"));

        // At the last level the skip dialog stays hidden and the time text stays visible, though
        // buttons are still hidden.
        screen = GameOver("GameOver=LevelSkipped", "Level=25");
        Assert.False(screen.buttons.activeSelf);
        Assert.True(screen.timeTxt.gameObject.activeSelf);
        Assert.False(screen.levelSkippedDialog.activeSelf);
    }

    [Fact]
    public void RestartWaitsForTheAdUnlessPurchased()
    {
        GameOver screen = GameOver();
        screen.Restart();
        Assert.True(screen.loading.activeSelf);
        // 57 frames leave the level unchanged and 6 more load it, so the wait falls between 1.9
        // and 2.1 seconds.
        Screens.Run(1.9f);
        Assert.Equal("Game Over", Application.loadedLevelName);
        Screens.Run(0.2f);
        Assert.Equal("Carrier Mode", Application.loadedLevelName);

        screen = GameOver();
        // Set directly in the prefs after opening, since Screens.Open refuses Purchasing; with it
        // set, Restart loads the level without waiting.
        SetInt("Purchasing", 1);
        screen.Restart();
        Assert.Equal("Carrier Mode", Application.loadedLevelName);
    }

    [Fact]
    public void MainMenuLoadsVehicleSelection()
    {
        GameOver screen = GameOver();
        screen.MainMenu();
        Assert.True(screen.loading.activeSelf);
        Assert.Equal("Vehicle Selection", Application.loadedLevelName);
    }

    [Fact]
    public void NextStoresTheNextLevelAndLoadsItAfterTheWait()
    {
        GameOver screen = GameOver("Level=4");
        screen.NextButton();
        Assert.Equal(5, GetInt("Level"));
        Screens.Run(2.1f);
        Assert.Equal("Carrier Mode", Application.loadedLevelName);

        // At level 25 Next neither raises Level nor loads anything, even after 3 seconds.
        screen = GameOver("Level=25");
        screen.NextButton();
        Screens.Run(3);
        Assert.Equal(25, GetInt("Level"));
        Assert.Equal("Game Over", Application.loadedLevelName);
    }

    [Fact]
    public void RateUsDialogSlidesInOnListedLevelsAndOutOnAnswer()
    {
        // The 3 seconds of opening frames are enough for the dialog to move from -10 to 1.75;
        // Level 1 with RateUs=1 and Level 2 keep it at -10.
        GameOver screen = GameOver(Complete, "Level=3");
        Assert.Equal(1.75f, screen.dialog.transform.position.y);
        screen.rateUsYes();
        Screens.Run(3);
        Assert.Equal(1, GetInt("RateUs"));
        Assert.Equal(-10f, screen.dialog.transform.position.y);
        screen.rateUsNo();
        Assert.Equal(0, GetInt("RateUs"));

        Assert.Equal(-10f, GameOver(Complete, "Level=1", "RateUs=1").dialog.transform.position.y);
        Assert.Equal(-10f, GameOver(Complete, "Level=2").dialog.transform.position.y);
    }

    [Fact]
    public void MusicSetsTheVolumeOnGameOver()
    {
        // On this screen Music=1 silences the listener and Music=0 gives volume 1.
        GameOver("Music=1");
        Assert.Equal(0, AudioListener.volume);
        GameOver("Music=0");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void LocksFollowTheUnlockedLevels()
    {
        LevelSelection screen = LevelSelection("UnlockedLevel=3");
        for (int level = 1; level <= 25; level++)
        {
            Assert.Equal(level > 3, Locked(screen, level));
        }
        Assert.True(screen.unlockaddbutton.activeSelf);

        LevelSelection();
        Assert.Equal(1, GetInt("UnlockedLevel"));

        Assert.False(LevelSelection("UnlockedLevel=25").unlockaddbutton.activeSelf);

        // On this screen Music=1 with Sound=0 gives volume 1, and Music=0 with Sound=1 gives 0.
        LevelSelection("Music=1", "Sound=0");
        Assert.Equal(1, AudioListener.volume);
        LevelSelection("Music=0", "Sound=1");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void ChoosingALevelLoadsItOnlyWhenUnlocked()
    {
        LevelSelection screen = LevelSelection("UnlockedLevel=12");
        // Levels are chosen by button name; an unlocked one stores its number in Level and loads
        // at once.
        screen.LoadLevel("Level12");
        Assert.Equal(12, GetInt("Level"));
        Assert.True(screen.loading.activeSelf);
        Assert.Equal("Carrier Mode", Application.loadedLevelName);

        screen = LevelSelection("UnlockedLevel=3");
        // A locked level opens the dialog object but leaves IsDialogUp false until OkButtonClick
        // sets it.
        screen.LoadLevel("Level5");
        Assert.True(screen.levelIsLockedDialogAnimator.gameObject.activeSelf);
        Assert.False(screen.levelIsLockedDialogAnimator.GetBool("IsDialogUp"));
        Assert.Equal("Level Selection", Application.loadedLevelName);
        screen.OkButtonClick();
        Assert.True(screen.levelIsLockedDialogAnimator.GetBool("IsDialogUp"));
    }

    [Fact]
    public void SkippingWithAnAdUnlocksTheNextLevel()
    {
        LevelSelection screen = LevelSelection("UnlockedLevel=3");
        screen.levelunlockadd();
        Assert.True(screen.skipDlg.activeSelf);
        screen.YesFun();
        Assert.Equal(4, GetInt("UnlockedLevel"));
        Assert.False(Locked(screen, 4));
        Assert.False(screen.skipDlg.activeSelf);

        screen.levelunlockadd();
        // The cash dialog is opened by hand so that OKFun can be seen closing both dialogs.
        screen.inSufficientCashDlg.SetActive(true);
        screen.OKFun();
        Assert.False(screen.skipDlg.activeSelf || screen.inSufficientCashDlg.activeSelf);

        screen.levelunlockadd();
        screen.CashFun();
        Assert.False(screen.skipDlg.activeSelf);
    }

    [Fact]
    public void BackLoadsVehicleSelection()
    {
        LevelSelection().BackButton();
        Assert.Equal("Vehicle Selection", Application.loadedLevelName);
    }
}
