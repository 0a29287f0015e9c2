/*
 * Drives whole game sessions through Play as a user would: it waits, clicks and presses keys, then
 * reads the Player's printed log and "look" listings with regular expressions. Some tests also
 * inspect live state through Play.S and Play.Mgr. The helpers AnswerTV, Finish and Counted take
 * one round from StartQuiz to its tally, and every round has to end with "click EndTally" and
 * "wait 1" before the next StartQuiz. Tests that start from a saved game write it with Play.Saved
 * and then open Play with keepSave, choosing "Continue" instead of Begin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rounds: the challenges, scoring, decoration and the win, driven as a user would.</summary>
public class RoundTests
{
    /// <summary>
    /// Keys are the type names logged as "TV Guess Type = X", and values are the question text
    /// shown on screen; AnswerTV relies on Keys enumerating in this order, so that positions 0 to 2
    /// (SANTA_HAT, RUDY_HAT, RED_NOZE) line up with Props.
    /// </summary>
    static readonly Dictionary<string, string> Questions = new Dictionary<string, string> {
        { "SANTA_HAT", "WHO IS WEARING A SANTA HAT?" }, { "RUDY_HAT", "WHO IS WEARING A RUDOLPH HAT?" },
        { "RED_NOZE", "WHO IS WEARING A RUDOLPH RED NOSE?" }, { "WAS_THERE", "DID YOU SEE THIS PERSON AT THE PARTY?" },
        { "GUESS_TREE", "WHICH TREE DID YOU SEE?" }, { "GUESS_LOC", "WHAT DID YOU SEE OUT THE WINDOW?" } };
    static readonly string[] Props = { "SantaHat", "RudolphHat", "RedNose" };

    /// <summary>
    /// name is a regex fragment, so callers escape parentheses themselves; if no renderer line
    /// matches, the result is an empty string.
    /// </summary>
    static string Item(string look, string name) { return Regex.Match(look, "renderer [^\n]*" + name + "[^\n]*").Value; }
    /// <summary>
    /// Takes the first number after " at ": "renderer X at 640 360 ..." gives 640; a line with no
    /// position makes float.Parse throw.
    /// </summary>
    static float X(string line) { return float.Parse(Regex.Match(line, @" at (\d+) ").Groups[1].Value); }
    /// <summary>
    /// Returns the printed "offset (...)" text, so two items count as showing the same picture when
    /// these strings are equal.
    /// </summary>
    static string Offset(string line) { return Regex.Match(line, @"offset \([^)]*\)").Value; }

    /// <summary>A TV round answered from what the screen showed; the type asked.</summary>
    static string AnswerTV(Play p, bool right = true)
    {
        // Waits 2.5 s so the round's type is in the log; Last() is needed because All keeps the
        // types of every earlier round too.
        p.Do("wait 2.5");
        string type = Regex.Matches(p.All, @"TV Guess Type = (\w+)").Last().Groups[1].Value;
        string party = p.Look();
        // The party scene must be on screen with the shutter fully transparent (alpha 0) at the
        // screen centre before the question appears.
        Assert.True(party.Contains("TV_shutter at 640 360 colour RGBA(1.000, 1.000, 1.000, 0.000)"), party);
        Assert.Matches(@"TV_static at 640 360 texture 128x128 #\d", party);
        string screen;
        Match[] buttons = p.TVButtons(out screen);
        Assert.Contains("\"" + Questions[type] + "\"", screen);
        // While the question screen is up, no Guest is listed; the guest lines used below come
        // from the party look taken earlier.
        Assert.DoesNotContain("Guest", p.Look("Guest"));
        List<string> guests = Regex.Matches(party, "renderer TVChallenge/TV_ppl/Guest.*").Select(m => m.Value).ToList();
        int pick;
        if (type == "WAS_THERE")
        {
            // The portrait on the GuiButton2 button counts as seen when any guest at the party
            // showed the same texture offset.
            bool seen = guests.Any(g => Offset(g) == Offset(buttons.First(b => b.Groups[1].Value == "GuiButton2").Value));
            // XOR with !right flips the answer for a wrong reply: seen and right gives YES, seen
            // and wrong gives NO.
            Match yes = Regex.Match(screen, "\"" + (seen ^ !right ? "YES" : "NO") + "\" at (\\d+) (\\d+)");
            p.Do("click " + yes.Groups[1] + " " + yes.Groups[2]);
            return type;
        }
        if (type.StartsWith("GUESS"))
        {
            // Tree and window questions: the right button shows the same offset that TV_tree or
            // TV_outside showed at the party.
            string shown = Offset(Item(party, type == "GUESS_TREE" ? "TV_tree" : "TV_outside"));
            pick = Array.FindIndex(buttons, b => Offset(b.Value) == shown);
        }
        else
        {
            // Hat and nose questions: the prop tagged guesspick gives an x position, and the guest
            // whose x is closest to it is taken as the answer.
            float x = X(Item(party, Props[Array.IndexOf(Questions.Keys.ToArray(), type)] + @"\(Clone\) [^\n]*guesspick"));
            pick = guests.IndexOf(guests.OrderBy(g => Math.Abs(X(g) - x)).First());
        }
        // A wrong reply takes the next button, wrapping around: with 3 buttons, pick 2 becomes
        // button 0.
        p.Click(buttons[right ? pick : (pick + 1) % buttons.Length]);
        return type;
    }

    static void Finish(Play p)
    {
        // Ends any round wrongly so the score matters little: a TV round is answered wrong and
        // waits 8 s, and a counting round guesses 9 and waits 22 s for its tally; then EndTally
        // and 1 s bring back the player panel.
        if (Play.S.challenge.ChallengeType() == CHALLENGE_TYPE.TV) { AnswerTV(p, false); p.Do("wait 8"); }
        else { p.Guess(9); p.Do("wait 22"); }
        p.Do("click EndTally");
        p.Do("wait 1");
    }

    [Fact]
    public void StartQuizPicksAnotherChallengeFliesThereAndFadesItsMusicIn()
    {
        using (Play p = new Play(2))
        {
            p.Begin("PlayHard", 0);
            int last = -1;
            for (int round = 0; round < 5; round++)
            {
                // Each StartQuiz must choose a target different from the previous one; this is
                // checked over five rounds.
                int t = p.StartQuiz();
                Assert.NotEqual(last, t);
                last = t;
                // Music clip for each target index 0 to 3; the order is not numeric, so target 0
                // plays music_challenge1.
                string clip = new[] { "music_challenge1", "music_challenge0", "music_challenge2", "music_tv" }[t];
                // After 0.5 s the new clip has not started and some clip is still fading at a
                // volume below 1; after 1 s more the new clip plays at a partial volume, and after
                // a further 1 s it reaches 1.00.
                string music = p.Do("wait 0.5") + p.Look();
                Assert.DoesNotContain("music " + clip, music);
                Assert.Matches(@"music \w+( \(loop\))? volume 0\.", music);
                music = p.Do("wait 1") + p.Look();
                Assert.Matches("music " + clip + " volume 0\\.", music);
                // Window1 opens only for target 0 and Window2 only for target 2.
                Assert.Equal(t == 0, music.Contains("window Window1: WindowOpen"));
                Assert.Equal(t == 2, music.Contains("window Window2: WindowOpen"));
                Assert.Contains("music " + clip + " volume 1.00", p.Do("wait 1") + p.Look());
                Transform target = Play.Mgr.targets[t];
                // The camera ends at the target itself, or at its first child when it has one.
                if (target.childCount > 0) target = target.GetChild(0);
                Assert.True(Camera.main.transform.position == target.position);
                Finish(p);
            }
        }
    }

    [Fact]
    public void CountingRoundsShowAskRevealAndTally()
    {
        using (Play p = new Play(3))
        {
            p.Begin("PlayHard", 4);
            HashSet<int> played = new HashSet<int>();
            // Plays rounds until targets 0, 1 and 2 have each come up; TV rounds (target 3) are
            // finished and not counted.
            while (played.Count < 3)
            {
                int t = p.StartQuiz();
                if (t == 3) { Finish(p); continue; }
                played.Add(t);
                // Four seconds in, the props are shown but the question is not yet asked; at least
                // four items are tagged guessprop or guesspick.
                string before = p.Do("wait 4") + p.Look();
                Assert.DoesNotContain("HOW MANY", before);
                Assert.True(Play.Lines(before, @"tag guess(prop|pick)") >= 4);
                string ask = p.Do("wait 1") + p.Look("Guess"), title = Play.S._guesstitle;
                Assert.Contains("text Guesser/GuessTop \"HOW MANY " + title + " LIKE THIS:\"", ask);
                // The number of guesspick items is the right count, so n is used as a perfect
                // guess.
                int n = p.Picks();
                // A click on an empty screen point must not register a choice.
                Assert.DoesNotContain("choice", p.Do("click 5 5") + p.Do("wait 0.5"));
                Assert.Contains("choice: " + n, p.Do("click GB" + n));
                // Counters appear one per item about 0.7 s apart: with n = 3 the wait is 0.7 × 3 +
                // 0.3 = 2.4 s, and counters 1 to 3 must all be shown.
                string counted = p.Do("wait " + (0.7f * n + 0.3f)) + p.Look();
                Assert.Contains("text Tabler/TablerBottom \"" + n + "\"", counted);
                for (int i = 1; i <= n; i++) Assert.Contains("text GuessCounter(Clone) \"" + i + "\"", counted);
                // Twenty seconds on, the round's items are gone, the camera is back home and the
                // tally panel reports a perfect guess and the round's title.
                string tally = p.Do("wait 20") + p.Look();
                Assert.Equal(0, Play.Lines(tally, "tag guess"));
                Assert.True(Camera.main.transform.position == Play.Mgr.home.position);
                Assert.Contains("panel TallyPanel", tally);
                Assert.Contains("Title \"YOU GUESSED " + n + " | THERE ARE " + n + " | ", tally);
                Assert.Contains("guesstitle \"" + title + "\"", tally);
                p.Do("click EndTally");
                p.Do("wait 1");
            }
        }
    }

    [Fact]
    public void TVQuizAsksEachKindOfQuestionAndMarksTheAnswer()
    {
        using (Play p = new Play(4))
        {
            p.Begin("PlayHard", 6);
            HashSet<string> asked = new HashSet<string>();
            // Plays rounds until all six TV question types have been asked, finishing every non-TV
            // round without counting it.
            while (asked.Count < 6)
            {
                if (p.StartQuiz() != 3) { Finish(p); continue; }
                int score = Play.S.Current.score;
                string type = AnswerTV(p);
                asked.Add(type);
                string reveal = p.Do("wait 0.6") + p.Look();
                // Tree, window and was-there questions point with TVChallenge/GuessPtrB; hat and
                // nose questions point with GuessPtrA.
                Assert.Contains(type.StartsWith("GUESS") || type == "WAS_THERE" ? "renderer TVChallenge/GuessPtrB" : "renderer GuessPtrA", reveal);
                // Sparkles follow the reveal only for non-GUESS types, and only when the stored
                // answer is 0 or more.
                if (!type.StartsWith("GUESS") && Play.S._quiz_answer >= 0) Assert.Contains("particles Sparkle(Clone)", p.Do("wait 1") + p.Look());
                string tally = p.Do("wait 8") + p.Look();
                Assert.Contains("Title \" | YOU GUESSED RIGHT! |  YOU GET 2 LIGHTS\"", tally);
                Assert.Contains("guesstitle \"TV GAME\"", tally);
                Assert.Matches(@"SnapView on the menu texture \d+x\d+ #\d", tally);
                // Every right TV answer adds exactly 2 to the current player's score.
                Assert.Equal(score + 2, Play.S.Current.score);
                p.Do("click EndTally");
                p.Do("wait 1");
            }
        }
    }

    /// <summary>A counting round to its tally, the guess this far from the count.</summary>
    static string Counted(Play p, int off)
    {
        // Waits for the question to be asked, then guesses off items away from the count, staying
        // within the digit buttons 0 to 9.
        p.Do("wait " + (Play.S.difficulty + 1.5f));
        // If n + off goes past 9 the guess goes below instead: n = 8 with off = 3 guesses 5.
        int n = p.Picks(), guess = n + off <= 9 ? n + off : n - off;
        p.Do("click GB" + guess);
        while (Play.S.state != STATE.STATE_QUIZ_TALLY) p.Do("wait 0.1");
        return p.Do("wait 1.5") + p.Look();
    }

    /// <summary>
    /// Counts the glowing lights listed for row L0 of the tree, one line for each.
    /// </summary>
    static int Glows(string look) { return Play.Lines(look, @"^renderer Tree/L0-\d/Glow"); }
    /// <summary>
    /// Every one-shot clip the tree has played so far, in order; callers skip the count taken
    /// before a round to see only that round's sounds.
    /// </summary>
    static List<string> Sounds() { return Play.Mgr.tree.GetComponent<AudioSource>().oneShots.ConvertAll(c => c.name); }

    [Fact]
    public void CountsScoreByDistanceAndTheLightsFollowOneByOne()
    {
        using (Play p = new Play(5))
        {
            p.Begin("PlayHard", 0);
            // A guess off by 0, 1, 2 or 3 must change the score by 2, 1, 0 or -1 and play the
            // matching light-up or light-out sounds.
            int[] offs = { 0, 1, 2, 3 }, gains = { 2, 1, 0, -1 };
            string[][] sounds = { new[] { "lightup0", "lightup1" }, new[] { "lightup0" }, new string[0], new[] { "lightout" } };
            // r only advances on counting rounds; TV rounds are answered right and skipped.
            for (int r = 0; r < 4; )
            {
                if (p.StartQuiz() == 3) { AnswerTV(p); p.Do("wait 9"); p.Do("click EndTally"); p.Do("wait 1"); continue; }
                int before = Play.S.Current.score, heard = Sounds().Count;
                string tally = Counted(p, offs[r]);
                Assert.Matches(@"SnapView on the menu texture \d+x\d+ #\d", tally);
                Assert.Equal(before + gains[r], Play.S.Current.score);
                // For a gain of 2, both lights already glow at the tally, before the 3 s wait.
                if (gains[r] > 1) Assert.Equal(before + 2, Glows(tally));
                // Three seconds later, the row shows one more glow than the new score.
                Assert.Equal(before + gains[r] + 1, Glows(p.Do("wait 3") + p.Look()));
                Assert.Equal(sounds[r], Sounds().Skip(heard));
                p.Do("click EndTally");
                p.Do("wait 1");
                r++;
            }
        }
    }

    [Fact]
    public void NextTurnPassesOnAndANewStageDecoratesAndShowsOneAd()
    {
        // Saved game: turn 0, Tallied -1, difficulty 4, and two players with scores 1 and 2.
        Play.Saved(0, -1, 4, 1, 2);
        using (Play p = new Play(6, keepSave: true))
        {
            p.Do("wait 2");
            p.Do("click Continue");
            p.Do("wait 1");
            for (int round = 0; round < 2; round++)
            {
                int player = Play.S.current_player;
                // Round 0 is answered right and round 1 wrong, whether the challenge is TV or
                // counting.
                if (p.StartQuiz() == 3) { AnswerTV(p, round == 0); p.Do("wait 9"); }
                else { Counted(p, round == 0 ? 0 : 3); p.Do("wait 1"); }
                string tally = p.Look();
                // After round 0 the snow is listed, and after round 1 the sky light at 0.75; both
                // tallies show sky exposure 0.70 and a single gift.
                Assert.Contains(round == 0 ? "particles XMAS_Snow" : "light SkyLight intensity 0.75", tally);
                Assert.Contains("sky exposure 0.70", tally);
                Assert.Equal(1, Play.Lines(tally, @"renderer Gift\d\(Clone\)"));
                string next = p.Do("click EndTally") + p.Do("wait 1") + p.Look();
                // Exactly one ad is shown, after the first round only.
                Assert.Equal(round == 0 ? 1 : 0, Play.Lines(next, "Ads show"));
                // The turn passes to the other of the two players, is saved in PlayerPrefs and
                // shows that player's image.
                Assert.Equal(1 - player, Play.S.current_player);
                Assert.Equal(1 - player, PlayerPrefs.GetInt("Turn"));
                Assert.Contains("PlyrImage: player" + (1 - player), next);
            }
        }
    }

    [Fact]
    public void WinnerGetsTheTreeSantaAndGiftsThenNewGameResets()
    {
        // One saved player at 9, so a right answer (+2) reaches the star at 10 or more.
        Play.Saved(0, -1, 4, 9);
        using (Play p = new Play(7, keepSave: true))
        {
            p.Do("wait 2");
            p.Do("click Continue");
            p.Do("wait 1");
            if (p.StartQuiz() == 3) { AnswerTV(p); p.Do("wait 9"); } else Counted(p, 0);
            Assert.True(Play.S.Current.score >= 10);
            p.Do("wait 3");
            Vector3 star = Play.Mgr.tree.star.transform.position;
            // A yellow LightBurst must sit exactly at the star, and the star's own sound must have
            // played.
            Assert.Contains(Engine.Live(), g => g.name == "LightBurst(Clone)" && g.transform.position == star && g.GetComponent<ParticleSystem>().startColor.ToString() == Color.yellow.ToString());
            Assert.Contains("lightup_star", Sounds());
            // After the winning tally, EndTally does not bring up a RestartButton; the winner
            // panel, fireworks and win music follow 2.5 s later.
            Assert.DoesNotContain("RestartButton", p.Do("click EndTally") + p.Look());
            string won = p.Do("wait 2.5") + p.Look();
            Assert.Contains("panel WinnerPanel", won);
            Assert.Contains("WinnerImage: player0", won);
            Assert.Contains("renderer Fireworks", won);
            Assert.Contains("music music_win", won);
            won = p.Do("wait 3.5") + p.Look();
            // Three and a half seconds on, all 70 lights of rows L0 to L6 glow and the star
            // pulses.
            Assert.Equal(70, Play.Lines(won, @"^renderer Tree/L[0-6]-\d/Glow"));
            Assert.Contains("particles Tree/Star/StarPulse", won);
            Vector3 loc = GameObject.Find("santa_loc").transform.position;
            string santa = p.Do("wait 1.5") + p.Look();
            // Santa is then at santa_loc with smoke; 1.5 s later his sack is open and exactly five
            // more gifts are listed.
            Assert.True(Play.Mgr.End_santa.transform.position == loc);
            Assert.Contains("particles SantaSmoke(Clone)", santa);
            Assert.DoesNotContain("OpenSack", santa);
            string sack = p.Do("wait 1.5") + p.Look();
            Assert.Contains("renderer End_santa/Santa/OpenSack", sack);
            Assert.Equal(5, Play.Lines(sack, @"renderer Gift\d\(Clone\)") - Play.Lines(santa, @"renderer Gift\d\(Clone\)"));
            string gone = p.Do("wait 3") + p.Look();
            Assert.DoesNotContain("End_santa", gone);
            // After 3 s Santa has left the scene, and exactly two SantaSmoke clones remain.
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "SantaSmoke(Clone)"));
            string fresh = p.Do("click NewGame") + p.Do("wait 1") + p.Look();
            Assert.Contains("panel MainMenu", fresh);
            // NewGame returns to the main menu with every decoration from the game removed.
            foreach (string gone2 in new[] { "Tree/L", "Gift", "Fireworks", "Garland", "Wreath", "XMAS_Snow" }) Assert.DoesNotContain(gone2, fresh);
        }
    }

    [Fact]
    public void KeyTDropsAGift()
    {
        using (Play p = new Play())
        {
            p.Do("wait 2");
            string look = p.Do("key T") + p.Look();
            Assert.Contains("spawn at", look);
            // Pressing T drops exactly one gift, tagged xdeco, and logs where it was spawned.
            Assert.Equal(1, Play.Lines(look, @"renderer Gift\d\(Clone\) at \d+ \d+ tag xdeco"));
        }
    }

    [Fact]
    public void ResultTextScoresEachDistanceAndTheTVAnswer()
    {
        using (Play p = new Play())
        {
            p.Begin("PlayHard", 0);
            StateMgr s = Play.S;
            string[] texts = { "PERFECT! YOU GET 2 LIGHTS", "CLOSE! YOU GET 1 LIGHT", "OFF BY 2! YOU GET NOTHING!", "WAY OFF! YOU LOSE 1 LIGHT!" };
            // resulttext both returns the text and changes the score: from 1, offsets 0 to 3 give
            // 3, 4, 4, 3 (+2, +1, 0, -1).
            int[] scores = { 3, 4, 4, 3 };
            s.challenge = Play.Mgr.Challenges[0].GetComponent<IChallenge>();
            s.Current.score = 1;
            for (int off = 0; off < 4; off++)
            {
                s._quiz_answer = 5; s._player_guess = 5 - off;
                Assert.Equal(texts[off], s.resulttext());
                Assert.Equal(scores[off], s.Current.score);
            }
            // From 9 with a guess off by 1, the score reaches 10 and the text announces the star
            // instead of the light gain.
            s.Current.score = 9;
            s._player_guess = 4;
            Assert.Equal("YOU HAVE REACHED THE STAR!", s.resulttext());
            s.challenge = Play.Mgr.Challenges[3].GetComponent<IChallenge>();
            s.Current.score = 0;
            // For the TV challenge, a guess equal to the answer is right, even when both are -1.
            s._quiz_answer = s._player_guess = -1;
            Assert.Equal("YOU GUESSED RIGHT!\n YOU GET 2 LIGHTS", s.resulttext());
            s._player_guess = 2;
            Assert.Equal("YOU GUESSED WRONG!\n YOU LOSE 1 LIGHT!", s.resulttext());
            // Each wrong TV call takes one light: 2 becomes 1, then -1 after two more calls, so
            // the score may go below zero and is saved as P0.
            Assert.Equal(1, s.Current.score);
            Assert.Equal("YOU GUESSED WRONG!\n YOU LOSE 1 LIGHT!", s.resulttext());
            Assert.Equal("YOU GUESSED WRONG!\n YOU LOSE 1 LIGHT!", s.resulttext());
            Assert.Equal(-1, s.Current.score);
            Assert.Equal(-1, PlayerPrefs.GetInt("P0"));
            Assert.Equal(0, PlayerPrefs.GetInt("Tallied"));
        }
    }

    [Fact]
    public void AddScoreLightsTheNextPositionsOrPutsOutFromTheTop()
    {
        using (Play p = new Play())
        {
            p.Begin("PlayHard", 0);
            StateMgr s = Play.S;
            // Two gains of 2 light four positions within 5 s.
            s.AddScore(2); s.AddScore(2);
            p.Do("wait 5");
            Assert.Equal(4, Glows(p.Look()));
            s.AddScore(-1);
            p.Do("wait 0.1");
            // Losing a point puts out the top light (L0-3) and leaves the lower ones lit.
            Assert.DoesNotContain("Tree/L0-3/Glow", p.Look("Glow"));
            Assert.Contains("Tree/L0-2/Glow", p.Look("Glow"));
            s.Current.score = 8;
            s.AddScore(2);
            p.Do("wait 0.1");
            Assert.Contains("Tree/L0-9/Glow", p.Look("Glow"));
            // From 8, a gain of 2 lights L0-9 at once, but the yellow burst (Unity's Color.yellow)
            // appears only after about 1.5 s.
            Assert.DoesNotContain("LightBurst(Clone) RGBA(1.000, 0.922", p.Look("LightBurst"));
            p.Do("wait 1.5");
            Assert.Contains("LightBurst(Clone) RGBA(1.000, 0.922, 0.016, 1.000)", p.Look("LightBurst"));
            Assert.Equal(10, s.Current.score);
        }
    }

    [Fact]
    public void XmasizeChangesOnlyWhenTheStageRises()
    {
        using (Play p = new Play())
        {
            p.Begin("PlayHard", 0, 1);
            StateMgr s = Play.S;
            Func<string> look = () => p.Do("wait 0.1") + p.Look();
            // With two players, a score of 3 raises the stage: stage_chg is set and one gift
            // appears.
            s.players[1].score = 3;
            Play.Mgr.Xmasize();
            Assert.True(s.stage_chg);
            Assert.Equal(1, Play.Lines(look(), @"renderer Gift"));
            s.stage_chg = false;
            Play.Mgr.Xmasize();
            // Calling again with the same scores, or with a lower one, leaves stage_chg false and
            // keeps the single gift and sky exposure 0.70, so the stage never drops.
            s.players[1].score = 0;
            Play.Mgr.Xmasize();
            string same = look();
            Assert.False(s.stage_chg);
            Assert.Equal(1, Play.Lines(same, @"renderer Gift"));
            Assert.Contains("sky exposure 0.70", same);
            // A score of 7 takes the game to stage 3: sky exposure 0.20, a wreath, four gifts and
            // snow capped at 150 particles.
            s.players[0].score = 7;
            Play.Mgr.Xmasize();
            string top = look();
            Assert.Equal(3, s.game_stage);
            Assert.Contains("sky exposure 0.20", top);
            Assert.Contains("renderer Wreath", top);
            Assert.Equal(4, Play.Lines(top, @"renderer Gift"));
            Assert.Equal(150, GameObject.Find("XMAS_Snow").GetComponent<ParticleSystem>().main.maxParticles);
        }
    }
}
