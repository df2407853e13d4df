/*
 * Drives the game through scripted input and checks its screens, saved progress, sounds and
 * analytics lines. The constructor clears saved preferences and sends console output into a
 * buffer, and Count searches that buffer for log lines. Start builds a fresh scene, and Run, Play
 * and Walk then feed it clicks, taps, waits and typed text. Because Start does not clear
 * preferences, a test can call it again to check what survives a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests that share the engine's static state run one at a time.
public class GameTests : IDisposable
{
    StringWriter log = new StringWriter();
    GameController game;

    /// <summary>
    /// Unloading and deleting every preference first means no scene or saved progress carries over
    /// from an earlier test.
    /// </summary>
    public GameTests()
    {
        PlayerLoop.Unload();
        PlayerPrefs.DeleteAll();
        // Count reads only what is written after this redirect, so each test counts only its own
        // log lines.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        PlayerLoop.Unload();
        // Swaps the buffer out for the real standard output; AutoFlush makes later writes appear
        // at once.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    /// <summary>
    /// With the default of 1 nothing is written, so the game starts with whatever the saved
    /// preferences hold.
    /// </summary>
    void Start(int openedLevels = 1)
    {
        // Unloading here lets a test call Start again to simulate a restart while the saved
        // preferences stay.
        PlayerLoop.Unload();
        if (openedLevels > 1)
            PlayerPrefs.SetInt("OpenedLevel", openedLevels);
        game = MainScene.Load();
        PlayerLoop.Frame(MainScene.Step);
    }

    void Run(params string[] commands)
    {
        foreach (string command in commands)
            MainScene.Run(command);
    }

    // Opens level n from the menu and waits until play begins (the tutorials wait 3 s longer).
    void Play(int n)
    {
        // Play(3), for example, clicks Play, then the icon labelled 3 (level index 2), then waits
        // 4.05 s.
        Run("click Play", "click " + n, n <= 2 ? "wait 7.05" : "wait 4.05");
    }

    // A tap at a point in level coordinates, then the 40 frames of the walk.
    void Walk(float x, float y)
    {
        // Maps level units to screen pixels at 50 per unit, with offsets of 50 and 100: Walk(5, 6)
        // taps at 300 400.
        Run("tap " + (50 * x + 50) + " " + (50 * y + 100), "wait 0.68");
    }

    int Count(string text)
    {
        // The text is escaped, so characters such as '/' or '.' are matched literally and not as a
        // pattern.
        return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
    }

    int ActiveStars()
    {
        return game.endDialog.stars.Count(s => s.activeSelf);
    }

    AudioSource[] Sounds()
    {
        return game.sounds.transform.Cast<Transform>().Select(t => t.GetComponent<AudioSource>()).ToArray();
    }

    string[] Icons()
    {
        // Yields entries like "level_2stars:1", joining the icon's sprite name with the text of
        // its first child.
        return game.levelsList.content.transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name + ":" + t.GetChild(0).GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void StartShowsMenuWithMusicAndEveryThirdMenuVisitTheHouseAd()
    {
        Start(2);
        Assert.True(game.menu.activeSelf && !game.levels.activeSelf && !game.ui.activeSelf);
        Assert.True(game.musicMenu.isPlaying);
        Assert.Equal(1, Count("GA: session started"));
        // The start counts as the first menu visit, so the ad appears only on the third visit,
        // after the second return.
        Run("click Play", "click Menu");
        Assert.Equal(0, Count("House ad shown"));
        Run("click Play", "click Menu");
        Assert.Equal(1, Count("House ad shown"));
    }

    [Fact]
    public void LevelListShowsIconsAndOpenIconStartsItsLevel()
    {
        Start(3);
        // Set after Start but before the list opens, so the list shows two stars for the first
        // icon.
        PlayerPrefs.SetInt("openedLevelStatus_0", 2);
        Run("click Play");
        Assert.True(game.levels.activeSelf);
        string[] icons = Icons();
        Assert.Equal(12, icons.Length);
        Assert.Equal(new[] { "level_2stars:1", "level_open:2", "level_open:3", "level_locked:" }, icons.Take(4));
        Assert.False(game.levelsList.content.transform.GetChild(3).GetComponent<Button>().enabled);
        // Icon 3 starts index 2, which is why the Start event ends in 2.
        Run("click 3");
        Assert.True(game.ui.activeSelf && !game.levels.activeSelf);
        Assert.Equal(1, Count("GA: event Level/Start//2"));
    }

    [Fact]
    public void PlayStartsLevelOneAtOnceWhileOnlyOneIsOpen()
    {
        Start();
        Run("click Play");
        Assert.False(game.levels.activeSelf);
        Assert.Equal(1, Count("GA: event Level/Start//0"));
    }

    [Fact]
    public void WinningARoundCountsTreatsAndShowsStars()
    {
        Start();
        Run("click Play");
        Assert.Equal("3", game.counterText.text);
        // At 2.5 s the fader is transparent; by 7.3 s it is opaque and "Go!" shows.
        Run("wait 2.5");
        Assert.Equal(0f, game.fader.GetComponent<SpriteRenderer>().color.a);
        Run("wait 4.8");
        Assert.Equal(1f, game.fader.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("Go!", game.waitText.GetComponent<Text>().text);
        Assert.Equal("0/2", game.gotText.text);
        // Level 1 has two treats, at (5, 6) and (5, 12), and each walk picks one up.
        Walk(5, 6);
        Assert.Equal("1/2", game.gotText.text);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.sprite?.name == "foot");
        Walk(5, 12);
        Assert.Equal("2/2", game.gotText.text);
        Run("wait 2.1");
        Assert.True(game.endDialog.gameObject.activeSelf);
        Assert.Equal("Level 1", game.endDialog.levelText.text);
        Assert.Equal(3, ActiveStars());
        Assert.True(game.SoundVictory.isPlaying);
        Assert.Equal(1, Count("Ads: ad shown"));
        Assert.Equal(1, Count("GA: event Level/Start//0"));
        Assert.Equal(1, Count("GA: event Level/Win/level_0/0"));
    }

    [Fact]
    public void TrapOrTimerLosesAndShowsTheLevelInDayMode()
    {
        Start(2);
        Play(2);
        // On level index 1 the point (5, 6) holds a trap, so the round is lost there.
        Walk(5, 6);
        Assert.Equal("floor_day", game.floor.sprite.name);
        Assert.Equal(1, Count("GA: event Level/Loose/Trap1/1"));
        Run("wait 2.1");
        Assert.Equal("Try again", game.endDialog.titleText.text);
        Assert.Equal(0, ActiveStars());
        Assert.False(game.endDialog.nextBtn.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("openedLevelStatus_1", 0));

        Start();
        Play(1);
        // Every item on level 1 is turned into type 1, so the walk to (5, 6) loses as the trap
        // did.
        foreach (Transform t in game.level)
            t.GetComponent<LevelItemController>().type = 1;
        Walk(5, 6);
        Run("wait 2.1");
        Assert.Equal("Try again", game.endDialog.titleText.text);
        Assert.False(game.SoundVictory.isPlaying);

        Start(3);
        Play(3);
        // Play begins at 4.05 s and the level's 5 s timer shows 0:05, so no loss is logged at 4.7
        // s but one is by 5.2 s.
        Run("wait 4.7");
        Assert.Equal(0, Count("Loose/Timer2"));
        Run("wait 0.5");
        Assert.Equal(1, Count("GA: event Level/Loose/Timer2/2"));
    }

    [Fact]
    public void WinUnlocksTheNextLevelAndSurvivesARestart()
    {
        Start();
        Run("click Play", "wait 7.05");
        Walk(5, 12);
        Start();
        Run("click Play");
        // After the restart the won first level shows three stars and the second is open.
        Assert.Equal(new[] { "level_3stars:1", "level_open:2", "level_locked:" }, Icons().Take(3));
    }

    [Fact]
    public void StoredStarsOnlyGoUpAndWinningIndexLUnlocksUpToLPlus2()
    {
        Start();
        // Winning index 4 unlocks up to 6 (4 + 2), and a stars value of 5 is stored as 3.
        game.openLevel(4, 5);
        Assert.Equal(6, game.openedLevel());
        Assert.Equal(3, game.openedLevelStatus(4));
        // Lower results change nothing on index 4, while index 0, which had no stars, now takes 1.
        game.openLevel(4, 1);
        game.openLevel(0, 1);
        Assert.Equal(6, game.openedLevel());
        Assert.Equal(3, game.openedLevelStatus(4));
        Assert.Equal(1, game.openedLevelStatus(0));
    }

    [Fact]
    public void EndDialogRepeatsGoesNextOrBackToTheList()
    {
        Start();
        Run("click Play", "wait 7.05");
        Walk(5, 12);
        Run("wait 2.1", "click Repeat");
        Assert.Equal(2, Count("GA: event Level/Start//0"));
        Run("wait 7.05");
        Walk(5, 12);
        Run("wait 2.1", "click Next");
        Assert.Equal(1, Count("GA: event Level/Start//1"));
        Run("wait 7.05");
        Walk(5, 6);
        Run("wait 2.1", "click Levels");
        Assert.True(game.levels.activeSelf);

        // Winning the twelfth and last level leaves no next level, so Next returns to the menu.
        Start(12);
        Play(12);
        Walk(1, 14);
        Walk(5, 16.5f);
        Walk(9, 14);
        Run("wait 2.1", "click Next");
        Assert.True(game.menu.activeSelf && !game.ui.activeSelf);
    }

    [Fact]
    public void StartGameWithAnUnknownLevelGoesToTheMenu()
    {
        Start();
        Run("click Play");
        // Index 12 lies past the last level, index 11.
        game.StartGame(12);
        Assert.True(game.menu.activeSelf && !game.ui.activeSelf);
    }

    [Fact]
    public void BackGoesFromTheListToTheMenuAndFromARoundOrTheDialogToTheList()
    {
        Start(2);
        Run("click Play", "back");
        Assert.True(game.menu.activeSelf);
        Play(1);
        Run("back");
        Assert.True(game.levels.activeSelf && !game.ui.activeSelf);
        Run("click 2", "wait 7.05");
        Walk(5, 6);
        Run("wait 2.1", "back");
        Assert.True(game.levels.activeSelf && !game.endDialog.gameObject.activeSelf);
    }

    [Fact]
    public void SoundButtonMutesEverySoundAndIsRemembered()
    {
        Start();
        Run("click Sound");
        Assert.True(game.sound_off[0].activeSelf && !game.sound_on[0].activeSelf);
        Assert.All(Sounds(), a => Assert.True(a.mute));
        // The restart reads the stored mute setting, so every sound starts muted.
        Start();
        Assert.All(Sounds(), a => Assert.True(a.mute));
        Run("click Sound");
        Assert.True(game.sound_on[0].activeSelf && !game.sound_off[0].activeSelf);
        Assert.All(Sounds(), a => Assert.False(a.mute));
    }

    [Fact]
    public void TuningFieldsAreReadWhenAppliedAndABadFieldIsLogged()
    {
        Start(3);
        // Typed text alone has no effect: without Apply level 3 keeps its 0:05 timer.
        Run("type Seconds 9");
        Play(3);
        Assert.Equal("0:05", game.timerText.text);
        Start(3);
        // The bad Bonuses value only logs a FormatException, and the Seconds value from the first
        // Apply still holds.
        Run("type Seconds 9", "click Apply", "type Bonuses x", "click Apply");
        Assert.Equal(1, Count("FormatException"));
        Play(3);
        Assert.Equal("0:09", game.timerText.text);
    }

    [Fact]
    public void RemoveAdsButtonGoesToTheStoreWhichAnswersUnpaid()
    {
        Start();
        Assert.True(game.adBtn.activeSelf);
        Run("click NoAds", "click Restore");
        Assert.Equal(1, Count("Store: purchase failed"));
        Assert.True(game.adBtn.activeSelf && !game.AD_REMOVED);
        // Passing true hides the button and turns off the ad after a win.
        game.InitAd(true);
        Assert.False(game.adBtn.activeSelf);
        Run("click Play", "wait 7.05");
        Walk(5, 12);
        Run("wait 2.1");
        Assert.Equal(0, Count("Ads: ad shown"));
    }

    [Fact]
    public void TutorialHintsShowUntilTheirLevelIsWon()
    {
        Start();
        Run("click Play", "wait 2.05");
        Assert.Equal("Look where the treats are", game.tutorial.hintText.GetComponent<Text>().text);
        Run("wait 5");
        Assert.Equal("Tap to lead the cat to every treat", game.tutorial.hintText.GetComponent<Text>().text);
        Walk(5, 12);
        // After the win the first tutorial's hint no longer shows on a repeat, while level 2 still
        // shows its own hint.
        Run("wait 2.1", "click Repeat", "wait 7.05");
        Assert.False(game.tutorial.hintText.gameObject.activeSelf);
        Run("back", "click 2", "wait 7.05");
        Assert.Equal("Walk around the trap", game.tutorial.hintText.GetComponent<Text>().text);
    }

    [Fact]
    public void TutorialsWaitLongerLaterLevelsGetTwoSecondsLessAndTheTimerShowsMinutes()
    {
        Start(12);
        // On level 1 the timer is still hidden 4.05 s in, because tutorials wait 3 s longer.
        Run("type Seconds 75", "click Apply", "click Play", "click 1", "wait 4.05");
        Assert.False(game.timerText.gameObject.activeSelf);
        Run("wait 3");
        // Level 1 shows 1:00 even though Seconds is 75, while level 6 shows the full 75 s and
        // level 7 two seconds less.
        Assert.Equal("1:00", game.timerText.text);
        Run("back", "click 6", "wait 4.05");
        Assert.Equal("1:15", game.timerText.text);
        Run("back", "click 7", "wait 4.05");
        Assert.Equal("1:13", game.timerText.text);
    }

    [Fact]
    public void StarsComeFromTheTimeLeftAndThreeSecondsGiveTwo()
    {
        Start(3);
        Play(3);
        Walk(5, 15);
        Run("wait 2.1");
        Assert.Equal(3, ActiveStars());
        // The extra second of waiting costs one star, yet the saved status stays at 3 because
        // stored stars only go up.
        Run("click Repeat", "wait 4.05", "wait 1");
        Walk(5, 15);
        Run("wait 2.1");
        Assert.Equal(2, ActiveStars());
        Assert.Equal(3, PlayerPrefs.GetInt("openedLevelStatus_2", 0));
    }

    [Fact]
    public void EachTreatTemplateIsUsedBeforeOneRepeats()
    {
        Start(3);
        for (int i = 0; i < 10; i++)
        {
            game.StartGame(2);
            PlayerLoop.Frame(MainScene.Step);
            // Across ten restarts, the type-2 items of level index 2 always carry three different
            // names.
            Assert.Equal(3, game.level.Cast<Transform>().Where(t => t.GetComponent<LevelItemController>().type == 2).Select(t => t.name).Distinct().Count());
        }
    }

    [Fact]
    public void AnItemIsHitWithinHalfItsSpriteSide()
    {
        Start();
        game.StartGame(0);
        LevelItemController fresh = game.level.GetChild(0).GetComponent<LevelItemController>();
        // Before play the wide check still hits 0.79 away, while the normal check misses at 0.41.
        Assert.True(fresh.CheckPositionWide(fresh.transform.position + new Vector3(0.79f, 0f)));
        Assert.False(fresh.CheckPosition(fresh.transform.position + new Vector3(0.41f, 0f)));
        Play(1);
        LevelItemController item = game.level.GetChild(0).GetComponent<LevelItemController>();
        Vector3 p = item.transform.position;
        // During play the hit boundary lies between 0.39 and 0.41 on both axes.
        Assert.True(item.CheckPosition(p + new Vector3(0.39f, 0f)));
        Assert.False(item.CheckPosition(p + new Vector3(0f, 0.41f)));
        // Once picked up, the item no longer reports a hit, even at its own position.
        item.PickUp();
        Assert.False(item.CheckPosition(p));
    }

    [Fact]
    public void AnalyticsLogsButtonsAndTheSession()
    {
        Start();
        Run("click Sound", "click Sound", "click NoAds", "click Restore");
        // Unloading the scene is what logs the session-stopped line.
        PlayerLoop.Unload();
        Assert.Equal(1, Count("GA: event SetSound/Disabled"));
        Assert.Equal(1, Count("GA: event SetSound/Enabled"));
        Assert.Equal(1, Count("GA: event Button/BuyAd/Opened/1"));
        Assert.Equal(1, Count("GA: event Button/RestoreTransactions/Opened/1"));
        Assert.Equal(1, Count("GA: session stopped"));
    }
}
