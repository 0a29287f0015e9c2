/*
 * Unit tests for StateMgr scoring, stage and roster rules and for CALTETIA_Mixer, run without a
 * scene. Fresh replaces the static StateMgr.instance before each use, so every test builds its own
 * state instead of inheriting another test's players. The mixer tests seed UnityEngine.Random
 * first, so their shuffles repeat from run to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The rules that need no scene: scoring ahead, stages, mixing and the roster.</summary>
public class RuleTests
{
    /// <summary>
    /// Each player's index is its position in the list, so Fresh(3, -1) gives players 0 and 1 with
    /// scores 3 and -1.
    /// </summary>
    static StateMgr Fresh(params int[] scores)
    {
        // Passing true lets Activator reach a non-public parameterless constructor.
        StateMgr.instance = (StateMgr)Activator.CreateInstance(typeof(StateMgr), true);
        foreach (int s in scores) StateMgr.instance.players.Add(new CALTETIA_Player(StateMgr.instance.players.Count, s));
        return StateMgr.instance;
    }

    [Fact]
    public void AnticipatedResultScoresTheDistanceEitherWay()
    {
        StateMgr s = Fresh(3);
        int[] expected = { 5, 4, 3, 2, 2 };
        for (int off = 0; off < 5; off++)
        {
            // Guesses alternate around the answer: offsets 0 to 4 give guesses 6, 5, 8, 3 and 10,
            // so distances 0 to 4 are checked on both sides, and distances 3 and 4 both expect 2.
            s._quiz_answer = 6; s._player_guess = 6 + (off % 2 == 0 ? off : -off);
            Assert.Equal(expected[off], s.anticipatedresult());
        }
    }

    [Fact]
    public void StageGrowsWithTheScoreAndStopsAtFourSteps()
    {
        StateMgr s = Fresh(-1);
        int[] scores = { -1, 3, 7, 8, 16 }, stages = { 6, 9, 12, 15, 18 };
        // Expected stages climb from 6 in steps of 3 and stop at 18, four steps up, even at score
        // 16.
        for (int i = 0; i < scores.Length; i++) { s.players[0].score = scores[i]; Assert.Equal(stages[i], s.Stage(6, 15, 3)); }
        s.players[0].score = 4;
        // Score 4 with 0 and 4 as the first and last arguments expects 8, two steps of 4.
        Assert.Equal(8, s.Stage(0, 20, 4));
    }

    [Fact]
    public void MaxStageFollowsTheBestPlayerUpToThree()
    {
        // No players, or only negative scores, give 0; a best score of 3, 5, 7 or 12 gives 1, 2, 3
        // and 3.
        Assert.Equal(0, Fresh().MaxStage());
        Assert.Equal(0, Fresh(-1, 2).MaxStage());
        Assert.Equal(1, Fresh(3, -1).MaxStage());
        Assert.Equal(2, Fresh(1, 5).MaxStage());
        Assert.Equal(3, Fresh(7, 0).MaxStage());
        Assert.Equal(3, Fresh(12).MaxStage());
    }

    static CALTETIA_Element[] Bag(int kinds)
    {
        // Each kind gets its own GameObject and a distinct id, "0" up to kinds - 1.
        return Enumerable.Range(0, kinds).Select(i => { CALTETIA_Element e = Engine.MakeAsset(new GameObject("K" + i)).AddComponent<CALTETIA_Element>(); e.id = "" + i; return e; }).ToArray();
    }

    [Fact]
    public void MixGivesTheCountAskedWithNoKindPastTheHardLimit()
    {
        UnityEngine.Random.InitState(3);
        CALTETIA_Element[] bag = Bag(4);
        for (int numbags = 1; numbags <= 4; numbags++)
        {
            // Asking 8 per bag must return exactly numbags distinct kinds, with no kind above
            // hardlimit.
            int num = 8 * numbags;
            List<CALTETIA_Element> mix = CALTETIA_Mixer.Mix(bag, num, numbags);
            Assert.Equal(num, mix.Count);
            Assert.Equal(numbags, mix.Distinct().Count());
            Assert.All(mix.GroupBy(e => e), g => Assert.True(g.Count() <= CALTETIA_Mixer.hardlimit));
        }
        // More than the kept kinds can give stops at the hard limit.
        Task<List<CALTETIA_Element>> capped = Task.Run(() => CALTETIA_Mixer.Mix(bag, 20, 2));
        // The ten-second wait fails the test if Mix never returns when asked for more than it can
        // give.
        Assert.True(capped.Wait(TimeSpan.FromSeconds(10)));
        Assert.Equal(16, capped.Result.Count);
        Assert.Empty(CALTETIA_Mixer.Mix(bag, 0, 1));
        Assert.Empty(CALTETIA_Mixer.Mix(new CALTETIA_Element[0], 5, 1));
    }

    [Fact]
    public void MixedIdxIsAShuffleOfEveryIndex()
    {
        UnityEngine.Random.InitState(5);
        List<int> idx = CALTETIA_Mixer.MixedIdx(15);
        // Sorting must give back 0 to 14, so every index appears exactly once; with seed 5 the
        // order must differ from the identity.
        Assert.Equal(Enumerable.Range(0, 15), idx.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 15), idx);
        Assert.Empty(CALTETIA_Mixer.MixedIdx(0));
    }

    [Fact]
    public void RosterIsKeptInPlayerPrefsAndReloadedWithoutEmptySlots()
    {
        // Prefs go to the harness file and are wiped, so no earlier roster leaks in.
        PlayerPrefs.path = Play.Prefs;
        PlayerPrefs.DeleteAll();
        StateMgr s = Fresh();
        s.PlayerSelect(1, true); s.PlayerSelect(4, true); s.PlayerSelect(6, true); s.PlayerSelect(6, false);
        Assert.Equal(2, s.RosterCount());
        s.RosterUp();
        Assert.Equal(new[] { 1, 4 }, s.players.Select(p => p.idx));
        Assert.InRange(s.current_player, 0, 1);
        // Deselecting slot 6 stores -10 under its key, and that slot is left out of the count and
        // the reload.
        Assert.Equal(-10, PlayerPrefs.GetInt("P6"));
        // A score written straight into prefs must come back through LoadRoster, while slot 1
        // keeps -1.
        PlayerPrefs.SetInt("P4", 5);
        s = Fresh();
        s.LoadRoster();
        Assert.Equal(new[] { 1, 4 }, s.players.Select(p => p.idx));
        Assert.Equal(new[] { -1, 5 }, s.players.Select(p => p.score));
    }
}
