using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>How a battle ends short of its results: pause and quit, death and revive.</summary>
    public class BattleEndTests
    {
        /// <summary>
        /// Only the part of a printout before the first "pauseBtn" is searched, which keeps the
        /// pause window's own labels out. A printout without pauseBtn throws, because IndexOf gives
        /// -1 and Substring(0, -1) is out of range.
        /// </summary>
        static string Battlefield(string show) => show.Substring(0, show.IndexOf("pauseBtn"));

        /// <summary>
        /// Every health label is joined in printout order, so two printouts compare equal only if
        /// no label changed between them.
        /// </summary>
        static string HealthLabels(string show) =>
            string.Join(",", Regex.Matches(Battlefield(show), "healthLabel \\(GTextField\\) \"([^\"]*)\"").Select(m => m.Groups[1].Value));

        [Fact]
        public void PauseShowsBooksAndCombos_ResumeGoesOn_QuitLandsOnTheMainScreenWithNothingAwarded()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // chapter 1 won (combos unlock with chapter 2)
                List<string> commands = Battle.WinChapterOne();
                commands.AddRange(new[] { "tap backBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                // Gold is taken after chapter 1's results, so the chapter 2 quit can be checked to
                // add none.
                string gold = Battle.Gold(session.output);

                // chapter 2: its first stage (left foes, then right ones), a book, then pause
                commands = new List<string>(Battle.Start("list[2]/goBtn")) { "tap btn3", "wait 2" };
                commands.AddRange(Battle.Punch("left", 18));
                commands.AddRange(Battle.Punch("right", 25));
                commands.AddRange(new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 2" });
                commands.AddRange(Battle.Punch("right", 4));
                commands.AddRange(new[] { "show", "tap pauseBtn", "wait 5", "show", "tap BookCellNode", "wait 1", "show", "tap closeButton", "wait 1",
                    "tap bookList[4]", "wait 1", "show", "tap closeButton", "wait 1", "tap continueBtn", "wait 3", "show",
                    "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1", "show", "tap confirmButton", "wait 2", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                // The indexes count this Run's printouts: 0 before pause, 1 paused, 2 book info, 3
                // combos, 4 resumed, 5 quit prompt, 6 main screen.
                string[] shows = Battle.Shows(session);
                // paused: the pause window lists the stage's book and the chapter's combos; the battle stands still
                string pause = shows[1].Substring(shows[1].IndexOf("(GamePauseWindow)"));
                // The pause window must hold exactly three book cells.
                Assert.Equal(3, Regex.Matches(pause, "BookCellNode \\(BookCellNode\\)").Count);
                Assert.Contains("\"已学组合技\"", pause);
                // Five paused seconds with the same labels before and after mean no one was hit
                // while the window stood.
                Assert.Equal(HealthLabels(shows[0]), HealthLabels(shows[1]));
                Assert.Contains("(BookInfoWindow)", shows[2]);
                // the book's effect at its level (object.bytes Desc), under its name
                Assert.Equal("攻击有几率吸取5生命", ShownText.Text(ShownText.Window(shows[2], "BookInfoWindow"), "rateLabel"));
                Assert.Contains("(ComboWindow)", shows[3]);
                // resumed: the fight goes on
                Assert.DoesNotContain("(GamePauseWindow)", shows[4]);
                // After continue the labels must differ, so the fight's clock ran again.
                Assert.NotEqual(HealthLabels(shows[0]), HealthLabels(shows[4]));
                // quit: asked first, then the main screen; the energy stays paid, nothing is awarded
                Assert.Contains("确定返回主页吗", shows[5]);
                Assert.Contains("(GameEducationWindow)", shows[6]);
                Assert.DoesNotContain("(GamePauseWindow)", shows[6]);
                Assert.Equal(gold, Battle.Gold(shows[6]));
                // Two battles were paid from a full 30, chapter 1 and then chapter 2 at 5 each: 30
                // - 5 - 5 = 20. Quitting gives nothing back.
                Assert.Equal("20/30", Battle.Energy(shows[6]));
                // Chapter 2's cell keeps no progress from a quit stage.
                Assert.Equal("章节进度 0/3", Battle.Text(shows[6].Substring(shows[6].IndexOf("\"武当山\"")), "titleLabel1"));
            }
        }

        [Fact]
        public void AStageTheHeroCannotWin_OffersARevive_TheAdRevivesTheHero_ASecondDeathLoses()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // the hero stands still: the first foe wears him down
                List<string> commands = new List<string>(Battle.Start("ChapterCellNode/goBtn"));
                commands.AddRange(new[] { "wait 62", "show", "tap adsBtn", "wait 3", "show", "wait 130", "show", "tap backBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = Battle.Shows(session);
                Assert.Contains("(ReviveWindow)", shows[0]);
                // revived by the ad: back in the fight with the health revive gives (full, and 10 more health rate)
                Assert.DoesNotContain("(ReviveWindow)", shows[1]);
                Assert.Equal("210", Battle.Text(shows[1].Substring(shows[1].IndexOf("EnemyHealthNode2")), "healthLabel"));
                Assert.Equal("3", Battle.Text(shows[1], "waveLabel"));
                // the one revive used: the second death goes straight to the lost results
                Assert.DoesNotContain("(ReviveWindow)", shows[2]);
                Assert.Contains("(GameResultsNode) [status=cost] [page=nothing]", shows[2]);
                Assert.Equal("1K", Battle.Gold(shows[3]));
                Assert.Equal("25/30", Battle.Energy(shows[3]));
            }
        }

        [Fact]
        public void ARefusedRevive_TheCountdownRunsOut_GivesTheLostResults()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = new List<string>(Battle.Start("ChapterCellNode/goBtn"));
                commands.AddRange(new[] { "wait 62", "show", "wait 11", "show", "wait 5", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = Battle.Shows(session);
                Assert.Contains("(ReviveWindow)", shows[0]);
                Assert.DoesNotContain("(ReviveWindow)", shows[1]);
                Assert.Single(Regex.Matches(shows[2], "\\(GameResultsWindow\\)"));
                Assert.Contains("[status=cost] [page=nothing]", shows[2]);
            }
        }
    }
}
