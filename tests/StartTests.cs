/*
 * End-to-end tests that drive the game through the Play harness as a user would. Do sends commands
 * such as "wait" and "click", Look returns a text dump of the scene, Panel names the open panel,
 * and Play.S exposes the live StateMgr. Play.Saved writes a save into prefs before a Play built
 * with keepSave: true starts, so Continue has a game to restore. Assertions match dump text, so
 * lines such as "panel MainMenu" and renderer paths are what each test relies on.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The start, the menus, players, restart and continue, driven as a user would.</summary>
public class StartTests
{
    [Fact]
    public void StartLoadsTheGameFliesHomeAndPlaysTheIntro()
    {
        using (Play p = new Play())
        {
            // Right after start only the loading label at 0% shows; the main menu is still absent
            // half a second later.
            Assert.Contains("gui label: Loading: 0%", p.Look());
            Assert.DoesNotContain("panel MainMenu", p.Do("wait 0.5") + p.Look());
            string home = p.Do("wait 1.5") + p.Look();
            // The menu appears only after the camera reports its arrival and the state becomes
            // STATE_MAINMENU.
            Assert.Contains("cam arrived, new state=STATE_MAINMENU", home);
            Assert.Contains("panel MainMenu", home);
            Assert.Contains("music music_intro volume", home);
            p.Do("wait 8");
            // Eight seconds later the intro track has given way to its looping track.
            Assert.Contains("music music_intro_loop (loop)", p.Look());
        }
    }

    [Fact]
    public void PlayersToggleAndPlayStartsTheGameWithTheirColumns()
    {
        using (Play p = new Play())
        {
            p.Do("wait 2");
            Assert.Contains("P2: player2_on", p.Do("click P2") + p.Look("P2"));
            Assert.Contains("P2: player2_off", p.Do("click P2") + p.Look("P2"));
            // With no player selected, PlayEasy leaves the main menu open.
            Assert.DoesNotContain("MainMenu OFF", p.Do("click PlayEasy") + p.Do("wait 1"));
            Assert.Equal("MainMenu", p.Panel());
            p.Do("click P2"); p.Do("click P5");
            p.Do("click PlayMedium");
            string look = p.Do("wait 2") + p.Look();
            // Two selected players give 20 bulb renderers across columns L0 and L1, and a new game
            // has no glow.
            Assert.Equal(20, Play.Lines(look, @"^renderer Tree/L[01]-\d/Bulb"));
            Assert.Equal(0, Play.Lines(look, "Glow"));
            // Each column's name plate takes the texture of the player picked for it.
            Assert.Contains("Tree/N0 at 380 56 tag lights texture player2", look);
            Assert.Contains("Tree/N1 at 900 56 tag lights texture player5", look);
            Assert.Contains("panel PlayerPanel", look);
            Assert.Contains("PlyrImage: player" + Play.S.Current.idx, look);
            Assert.Contains("image Canvas/RestartButton", look);
            // PlayMedium sets difficulty 7, and starting writes the turn and a save flag of 1 to
            // prefs.
            Assert.Equal(7, Play.S.difficulty);
            Assert.Equal(Play.S.current_player, PlayerPrefs.GetInt("Turn"));
            Assert.Equal(1, PlayerPrefs.GetInt("Save"));
        }
    }

    [Fact]
    public void RestartPanelCancelsBackOrClearsTheGame()
    {
        Play.Saved(0, -1, 4, 5);
        using (Play p = new Play(keepSave: true))
        {
            p.Do("wait 2");
            p.Do("click Continue");
            p.Do("click RestartButton");
            // The restart button opens RestartPanel from the player panel, and cancelling returns
            // to it.
            Assert.Equal("RestartPanel", p.Panel());
            p.Do("click RestartCancel");
            Assert.Equal("PlayerPanel", p.Panel());
            p.Do("click StartQuiz");
            p.Do("click RestartButton");
            // Just after StartQuiz the button opens no panel; two seconds later it does again.
            Assert.Equal("", p.Panel());
            p.Do("wait 2");
            p.Do("click RestartButton");
            Assert.Equal("RestartPanel", p.Panel());
            string look = p.Do("click Restart") + p.Look();
            // Restart returns to the main menu, removes the tree lights and garlands, resets sky
            // exposure to 1.00 and clears the save flag.
            Assert.Contains("panel MainMenu", look);
            Assert.DoesNotContain("Tree/L0-", look);
            Assert.DoesNotContain("Garland", look);
            Assert.Contains("sky exposure 1.00", look);
            Assert.Equal(0, PlayerPrefs.GetInt("Save"));
        }
    }

    [Fact]
    public void ContinueRestoresTheSavedGameAndItsCancelDropsIt()
    {
        Play.Saved(1, -1, 7, 5, null, null, 1);
        using (Play p = new Play(keepSave: true))
        {
            p.Do("wait 2");
            // A stored save makes ContPanel the first panel instead of the main menu.
            Assert.Equal("ContPanel", p.Panel());
            p.Do("click Continue");
            string look = p.Do("wait 1") + p.Look();
            // This save reloads as players 0 and 3 with scores 5 and 1, player 1 current and
            // difficulty 7.
            Assert.Equal(new[] { 0, 3 }, Play.S.players.ConvertAll(x => x.idx));
            Assert.Equal(new[] { 5, 1 }, Play.S.players.ConvertAll(x => x.score));
            Assert.Equal(1, Play.S.current_player);
            Assert.Equal(7, Play.S.difficulty);
            Assert.Contains("PlyrImage: player3", look);
            // The restored scene shows six glows in column L0, two in L1, a garland and a dimmed,
            // tinted sky.
            Assert.Equal(6, Play.Lines(look, @"^renderer Tree/L0-\d/Glow"));
            Assert.Equal(2, Play.Lines(look, @"^renderer Tree/L1-\d/Glow"));
            Assert.Contains("renderer Garland1", look);
            Assert.Contains("sky exposure 0.50 tint RGBA(0.537, 0.318, 0.318, 0.500)", look);
        }
        // The save is written again so the second run starts from the same prefs.
        Play.Saved(1, -1, 7, 5, null, null, 1);
        using (Play p = new Play(keepSave: true))
        {
            p.Do("wait 2");
            p.Do("click ContinueCancel");
            Assert.Equal("MainMenu", p.Panel());
            // ContinueCancel drops the save, leaving the flag at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("Save"));
        }
    }

    /// <summary>
    /// Collects every renderer line for the named object, so two dumps can be compared object by
    /// object.
    /// </summary>
    static string Of(string look, string name) { return string.Join("\n", Regex.Matches(look, "renderer " + name + ".*").Select(m => m.Value)); }

    [Fact]
    public void FpsBoxShowsAndTheSceneryMoves()
    {
        using (Play p = new Play())
        {
            string a = p.Do("wait 3") + p.Look();
            string b = p.Do("wait 3") + p.Look();
            // After six seconds the FPS box reads 50.00 at its fixed spot.
            Assert.Matches(@"gui box \(x:570, y:5, w:70, h:20\): 50\.00 FPS", b);
            // Each of these objects must have a different renderer line three seconds later.
            foreach (string name in new[] { "Fan", "XLight", "RoomTV" })
                Assert.NotEqual(Of(a, name), Of(b, name));
        }
    }

    [Fact]
    public void LoadGameStepsBackToTheSamePlayerUntilTheTurnIsTallied()
    {
        Play.Saved(0, -1, 4, 2, 3, 4);
        // The first two saves reload with player 0 current and the third with player 2.
        using (Play p = new Play(keepSave: true)) { p.Do("wait 2"); p.Do("click Continue"); Assert.Equal(0, Play.S.current_player); }
        Play.Saved(2, 2, 4, 2, 3, 4);
        using (Play p = new Play(keepSave: true)) { p.Do("wait 2"); p.Do("click Continue"); Assert.Equal(0, Play.S.current_player); }
        Play.Saved(1, 1, 4, 2, 3, 4);
        using (Play p = new Play(keepSave: true)) { p.Do("wait 2"); p.Do("click Continue"); Assert.Equal(2, Play.S.current_player); }
        Play.Saved(1, -1, 4, 2, 3, 4);
        // Removing every prefs line that starts with "Diff" makes Continue leave the main menu
        // open.
        System.IO.File.WriteAllLines(Play.Prefs, System.IO.File.ReadAllLines(Play.Prefs).Where(l => !l.StartsWith("Diff")));
        using (Play p = new Play(keepSave: true)) { p.Do("wait 2"); p.Do("click Continue"); Assert.Equal("MainMenu", p.Panel()); }
    }

    [Fact]
    public void OnlyTheCameraArrivingMovesTheStateOnByTen()
    {
        using (Play p = new Play())
        {
            p.Begin("PlayHard", 1);
            // The state is set directly, so only MoveArrived can change it.
            Play.S.state = STATE.STATE_QUIZ_START;
            Play.S.MoveArrived("Elf(Clone)");
            // An arrival from any object other than "_Cam" leaves the state unchanged.
            Assert.Equal(STATE.STATE_QUIZ_START, Play.S.state);
            Play.S.MoveArrived("_Cam");
            Assert.Equal(STATE.STATE_QUIZ_SHOW, Play.S.state);
        }
    }
}
