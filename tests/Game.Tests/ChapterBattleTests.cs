using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sessions that fight chapter stages the way a player does: the HUD's punch buttons toward the side the foes
    /// come from (chapter configs: a group's sign is its side), the pick windows between stages.
    /// </summary>
    public static class Battle
    {
        /// <summary>n taps of a punch button, 0.4 s apart.</summary>
        public static IEnumerable<string> Punch(string side, int times)
        {
            // Each tap is followed by 0.4 s: 30 punches take 12 s of game time.
            for (int i = 0; i < times; i++)
            {
                yield return "tap " + side + "PunchBtn";
                yield return "wait 0.4";
            }
        }

        /// <summary>From the main screen: a chapter's go button, the hero's prepare, start, no pre-battle buff.</summary>
        public static IEnumerable<string> Start(string goButton)
        {
            // The first wait lets the main screen come up before the go button is tapped.
            return new[] { "wait 5", "tap " + goButton, "wait 3", "tap startBtn", "wait 5", "tap adBtn", "wait 2" };
        }

        /// <summary>Chapter 1 from a fresh save to its results: left foes first, then the right ones, each stage.</summary>
        public static List<string> WinChapterOne()
        {
            List<string> s = new List<string>(Start("ChapterCellNode/goBtn"));
            s.AddRange(Punch("left", 30));
            s.AddRange(new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 1" });
            s.AddRange(Punch("left", 45));
            s.AddRange(Punch("right", 30));
            s.AddRange(new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 2", "tap adBtn", "wait 2", "tap btn3", "wait 2" });
            s.AddRange(Punch("left", 28));
            s.AddRange(Punch("right", 55));
            s.Add("wait 3");
            return s;
        }

        /// <summary>The text of the first object named name in a printout.</summary>
        public static string Text(string show, string name)
        {
            // Multiline lets ^ match each line. The name may be indented and is followed by its
            // type in parentheses; the first quoted string on that line is taken. The result is
            // null when no line matches.
            Match m = Regex.Match(show, "^ *" + Regex.Escape(name) + " \\([^)]*\\)[^\"\\n]*\"([^\"]*)\"", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The printouts of a session's `show` commands.</summary>
        public static string[] Shows(PlayerSession session)
        {
            // Each printout starts with "GRoot (GRoot)". parts[0] is whatever came before the
            // first one, so it is dropped.
            string[] parts = session.output.Split("GRoot (GRoot)");
            return parts[1..];
        }

        /// <summary>The main screen's resource counts (gold, energy) in a printout.</summary>
        public static string Gold(string show) => Text(show.Substring(show.IndexOf("goldNode")), "countLabel");

        /// <summary>
        /// Searching from "energyNode" makes the first countLabel after it the energy's. The call
        /// throws if the node is absent.
        /// </summary>
        public static string Energy(string show) => Text(show.Substring(show.IndexOf("energyNode")), "countLabel");

        /// <summary>The pages of the chapter tab's cells in a printout (locked, current, passed), chapter 1 first.</summary>
        public static List<string> ChapterPages(string show) =>
            Regex.Matches(show, "ChapterCellNode \\(ChapterCellNode\\) \\[page=([a-z]+)\\]").Select(m => m.Groups[1].Value).ToList();
    }

    public class ChapterBattleTests
    {
        [Fact]
        public void AChapterFoughtFromTheChapterTab_EndsInItsResults_WhoseRewardsAreAddedAndKept()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> fight = Battle.WinChapterOne();
                // Start gives 7 commands (0-6), so index 7 falls right after the battle starts.
                // After that insert, the punches begin at 8, two commands each, so index 18 = 8 +
                // 5 × 2 comes after five punches.
                fight.Insert(7, "show");   // the battle started: its first wave comes
                fight.Insert(18, "show");  // five punches later
                List<string> commands = new List<string> { "wait 5", "show" };
                commands.AddRange(fight);
                commands.AddRange(new[] { "show", "tap backBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = Battle.Shows(session);
                Assert.Equal("1K", Battle.Gold(shows[0]));
                Assert.Equal("30/30", Battle.Energy(shows[0]));
                // the HUD: the stage's foes come and fall
                Assert.Contains("EnemyNode (EnemyNode)", shows[1]);
                Assert.Equal("3", Battle.Text(shows[1], "waveLabel"));
                Assert.Equal("第1关", Battle.Text(shows[1], "stageLabel"));
                // Five punches bring the wave count down from 3 to 2.
                Assert.Equal("2", Battle.Text(shows[2], "waveLabel"));
                // passed: the results list the chapter's rewards
                string results = shows[3].Substring(shows[3].IndexOf("(GameResultsWindow)"));
                Assert.Equal("one", new Regex("GameResultsNode\\) \\[status=([a-z]+)\\]").Match(results).Groups[1].Value);
                // The gold cell is the last reward cell, so LastIndexOf finds it.
                string goldReward = Battle.Text(results.Substring(results.LastIndexOf("GameResultsRewardCellNode")), "countLabel");
                Assert.StartsWith("+", goldReward);
                // back on the main screen: energy paid, gold added, the chapter passed and the next one open
                Assert.Contains("(GameEducationWindow)", shows[4]);
                Assert.Equal("25/30", Battle.Energy(shows[4]));
                // The expected count is the starting 1000 plus the shown reward. It goes through
                // ObjectConvert.toMPString because the label shows shortened counts such as 1K.
                Assert.Equal(ObjectConvert.toMPString(1000 + double.Parse(goldReward.Substring(1)), 999), Battle.Gold(shows[4]));
                Assert.Equal("章节进度 3/3", Battle.Text(shows[4].Substring(shows[4].IndexOf("\"少林寺\"")), "titleLabel1"));
                Assert.Equal(new[] { "current", "locked" }, Battle.ChapterPages(shows[0]).Take(2));
                Assert.Equal(new[] { "passed", "current", "locked" }, Battle.ChapterPages(shows[4]).Take(3));

                // A further Run reads the values back, so the gold and energy are kept and not
                // only shown once.
                session.Run("wait 5", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Equal(Battle.Gold(shows[4]), Battle.Gold(session.output));
                Assert.Equal("25/30", Battle.Energy(session.output));
            }
        }

        /// <summary>The save moved on to a chapter, as a win of the one before leaves it (chapterId: the chapter come to).</summary>
        static void ComeToChapter(PlayerSession session, int chapterId)
        {
            JsonNode chapter = SaveFile.Read(session, "chapter");
            chapter["chapterId"] = chapterId;
            SaveFile.Write(session, "chapter", chapter);
        }

        [Fact]
        public void ChapterThreeOpensOnceChapterTwoIsPassed_ThenItsGoButtonStartsItsBattle()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // at chapter 2: chapter 3's cell (the list's fourth, after the endless cell) is locked, its go button refused
                session.Run("wait 3");
                ComeToChapter(session, 2);
                session.Run("wait 5", "tap tabBtn3", "wait 2", "show", "tap ChapterNode/list[3]/goBtn", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = Battle.Shows(session);
                Assert.Equal(new[] { "passed", "current", "locked" }, Battle.ChapterPages(shows[0]).Take(3));
                Match locked = Regex.Match(shows[0], "lockLabel \\(GTextField\\) \"([^\"]*)\"\\s+titleLabel \\(GTextField\\) \"峨眉山\"");
                Assert.Equal("通过武当山节解锁", locked.Groups[1].Value);
                Assert.Equal("通过武当山节解锁", ShownText.TextUnder(shows[1], "NoticeInformationNode", "titleLabel"));
                Assert.Equal("30/30", Battle.Energy(shows[1]));

                // chapter 2 passed: chapter 3 is the current one, and its go button starts its battle
                ComeToChapter(session, 3);
                session.Run("wait 5", "tap tabBtn3", "wait 2", "show", "tap ChapterNode/list[3]/goBtn", "wait 3", "show", "tap startBtn",
                    "wait 5", "tap adBtn", "wait 2", "tap getBtn", "wait 1", "tap getBtn", "wait 2", "tap adBtn", "wait 3", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                shows = Battle.Shows(session);
                // Chapter 3's cell moves from locked to current once the save's chapterId is 3.
                Assert.Equal(new[] { "passed", "passed", "current", "locked" }, Battle.ChapterPages(shows[0]).Take(4));
                Assert.Equal("章节进度 0/3", Battle.Text(shows[0].Substring(shows[0].IndexOf("\"峨眉山\"")), "titleLabel1"));
                Assert.DoesNotContain("(GameEducationWindow)", shows[1]);
                Assert.Equal("峨眉山在此，岂容你撒野！", Battle.Text(shows[1], "dialogLabel"));   // chapter 3's own dialogue
                Assert.Equal("第1关", Battle.Text(shows[1], "stageLabel"));
                Assert.Contains("EnemyNode (EnemyNode)", shows[2]);                            // its first stage's foes come
            }
        }

        [Fact]
        public void ARepeatWinPaysTheRepeatReward_TheSameEachTime()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = new List<string>();
                // All three wins run in one session, so each later win sees the save the earlier
                // one left.
                for (int i = 0; i < 3; i++)
                {
                    commands.AddRange(Battle.WinChapterOne());
                    commands.AddRange(new[] { "show", "tap backBtn", "wait 3" });
                }
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                // chapter 1's gold: over 100 + the kills 4, and reward 101's 300 the first time, reward 102's 100 after
                List<string> gold = Battle.Shows(session).Select(show => show.Substring(show.IndexOf("(GameResultsWindow)")))
                    .Select(results => Battle.Text(results.Substring(results.LastIndexOf("GameResultsRewardCellNode")), "countLabel")).ToList();
                // First win: 100 + 4 kills + 300 = 404. Each later win: 100 + 4 + 100 = 204. The
                // first-time reward must not be paid twice.
                Assert.Equal(new List<string> { "+404", "+204", "+204" }, gold);
            }
        }

        [Fact]
        public void TheGoButtonRefusesAChapterWhenEnergyIsShort()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // six battles at 5 energy each, each quit from the pause window
                List<string> commands = new List<string>();
                // Six battles at 5 energy each: 6 × 5 = 30, the whole bar, leaving 0.
                for (int i = 0; i < 6; i++)
                {
                    commands.AddRange(Battle.Start("ChapterCellNode/goBtn"));
                    commands.AddRange(new[] { "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1", "tap confirmButton", "wait 2" });
                }
                commands.AddRange(new[] { "show", "tap ChapterCellNode/goBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = Battle.Shows(session);
                Assert.Equal("0/30", Battle.Energy(shows[0]));
                // The refused tap charges nothing, so energy stays at 0.
                Assert.Equal("0/30", Battle.Energy(shows[1]));
                // refused: the energy window instead of a new battle (whose hero would stand in its prepare talk)
                Assert.Contains("(AdEnergyWindow)", shows[1]);
                Assert.Contains("(GameEducationWindow)", shows[1]);
                Assert.DoesNotContain("HeroNode (HeroNode) [page=guide]", shows[1]);
            }
        }

        [Fact]
        public void ContinueFromTheResults_PaysTheChapterEnergyAndFightsItAgain()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = Battle.WinChapterOne();
                commands.AddRange(new[] { "tap costBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string show = Battle.Shows(session)[0];
                Assert.DoesNotContain("(GameResultsWindow)", show);
                Assert.Equal("点击开始战斗", Battle.Text(show, "prepareLabel"));
                Assert.Equal("第1关", Battle.Text(show, "stageLabel"));
                session.Run("wait 5", "show");
                // Continue pays again: 30 - 5 for the win - 5 for the rerun = 20.
                Assert.Equal("20/30", Battle.Energy(session.output));
            }
        }

        [Fact]
        public void ABattleTaskTakenAtTheCliff_CountsTheFoesKilledInTheStage_AndShowsInTheTaskWindow()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // the cliff's "清剿山贼" task (kill 10 foes), then chapter 1: the HUD's task counts the kills
                List<string> commands = new List<string> { "wait 5", "tap taskBtn", "wait 1",
                    "tap TaskMainNode/adapterNode/mainNode/list[1]/goBtn", "wait 1", "tap btn2", "wait 2",
                    "tap TaskAdventureMainNode/adapterNode/mainNode/btn1", "wait 2" };
                // Skip(1) drops Start's opening wait, since the task window has already returned
                // to the main screen.
                commands.AddRange(Battle.Start("ChapterCellNode/goBtn").Skip(1));
                commands.AddRange(Battle.Punch("left", 30));
                commands.AddRange(new[] { "tap gameInfoNode/taskBtn", "wait 1", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string show = Battle.Shows(session)[0];
                Assert.Contains("(TaskBattleWindow)", show);
                // The pattern [1-9]/10 takes from 1 to 9 kills: counted, but not yet the 10 the
                // task asks.
                Assert.Matches("missionDescLabel \\(GTextField\\) \"击败山贼\\([1-9]/10\\)\"", show);
            }
        }
    }
}
