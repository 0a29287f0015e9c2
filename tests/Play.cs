using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the Player's own commands in-process, with its own preferences file.</summary>
public sealed class Play : IDisposable
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "xmas-quiz-test-prefs-" + Environment.ProcessId + ".txt");
    readonly StringWriter log = new StringWriter();
    readonly Game game;

    /// <summary>A new start of the Player; the saved game is kept only when asked.</summary>
    public Play(int seed = 1, bool keepSave = false)
    {
        if (!keepSave) File.Delete(Prefs);
        PlayerPrefs.path = Prefs;
        UnityEngine.Random.InitState(seed);
        game = new Game(log);
        game.Start();
    }

    public static StateMgr S { get { return StateMgr.instance; } }
    public static CALTETIA_manager Mgr { get { return StateMgr.instance.mgr; } }

    public string Do(string command)
    {
        int at = log.GetStringBuilder().Length;
        game.Command(command);
        return log.ToString().Substring(at);
    }

    /// <summary>All that the Player printed so far.</summary>
    public string All { get { return log.ToString(); } }

    public string Look(string prefix = "") { return Do("look " + prefix); }
    public string Panel() { Match m = Regex.Match(Look(), "^panel (.*)$", RegexOptions.Multiline); return m.Success ? m.Groups[1].Value.Trim() : ""; }
    public static int Lines(string text, string pattern) { return Regex.Matches(text, pattern, RegexOptions.Multiline).Count; }

    /// <summary>Home, then the given players and level chosen on the main menu.</summary>
    public void Begin(string level, params int[] players)
    {
        Do("wait 2");
        foreach (int p in players) Do("click P" + p);
        Do("click " + level);
        Do("wait " + (0.6f * players.Length + 1));
    }

    /// <summary>The player panel's button; the target that the manager chose.</summary>
    public int StartQuiz()
    {
        return int.Parse(Regex.Match(Do("click StartQuiz"), @"target = (\d)").Groups[1].Value);
    }

    /// <summary>Counting: waits for the question, then clicks the digit.</summary>
    public string Guess(int digit)
    {
        Do("wait " + (S.difficulty + 1.5f));
        return Do("click GB" + digit);
    }

    public int Picks() { return Lines(Look(), "tag guesspick"); }

    /// <summary>TV: waits for the question; its buttons as kind, screen x, y and what they show.</summary>
    public Match[] TVButtons(out string screen)
    {
        Do("wait " + (S.difficulty + 4.5f));
        screen = Look("Gui");
        return Regex.Matches(screen, @"^renderer GuesserScreen/(GuiButton2?)\(Clone\) at (\d+) (\d+)(.*)$", RegexOptions.Multiline).Cast<Match>().ToArray();
    }

    public void Click(Match button) { Do("click " + button.Groups[2] + " " + button.Groups[3]); }

    /// <summary>Saves a game as an earlier run would have: scores by slot (null: not playing).</summary>
    public static void Saved(int turn, int tallied, int diff, params int?[] scores)
    {
        File.Delete(Prefs);
        PlayerPrefs.path = Prefs;
        for (int i = 0; i < 7; i++) PlayerPrefs.SetInt("P" + i, i < scores.Length && scores[i].HasValue ? scores[i].Value : -10);
        PlayerPrefs.SetInt("Save", 1);
        PlayerPrefs.SetInt("Turn", turn);
        PlayerPrefs.SetInt("Tallied", tallied);
        PlayerPrefs.SetInt("Diff", diff);
        PlayerPrefs.Save();
    }

    public void Dispose()
    {
        game.End();
        Assert.Equal(0, Engine.errors);
    }
}
