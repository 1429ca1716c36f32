using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Endless mode from the chapter tab's endless cell (opens once chapter 1 is passed): the rules, the book picks at
    /// the turns endless.json sets (before the run, then every 2 stages), the results that report the score to the
    /// game's server and read the board back, and the daily runs (3 a day).
    /// </summary>
    public class EndlessTests
    {
        /// <summary>
        /// Runs left today over the daily 3, e.g. 3/3 on a new day and 2/3 after one run.
        /// </summary>
        static string Endless(string printout) => ShownText.TextUnder(printout, "ChapterOtherCellNode", "countLabel");

        /// <summary>A save where chapter 1 is passed (endless unlocked), as the save file holds it.</summary>
        static void PassChapterOne(PlayerSession session)
        {
            session.Run("wait 3");
            // The first start writes the save. chapterId is the chapter reached, so 2 means
            // chapter 1 counts as passed.
            JsonNode chapter = SaveFile.Read(session, "chapter");
            chapter["chapterId"] = 2;
            SaveFile.Write(session, "chapter", chapter);
        }

        /// <summary>The endless cell, the rules when they show, the hero's start and the first book pick.</summary>
        static readonly string[] StartRun = { "tap ChapterOtherCellNode/goBtn", "wait 2", "tap adsBtn", "wait 3", "tap startBtn", "wait 5",
            "tap list[0]", "wait 0.5", "tap btn", "wait 2" };

        [Fact]
        public void AnEndlessRun_PicksBooksAtItsTurns_AndItsResultsReportTheScoreAndReadTheBoardBack()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // Chapter 1 is won through play, so endless opens the way a player unlocks it
                // rather than by a save edit.
                List<string> commands = Battle.WinChapterOne();
                commands.AddRange(new[] { "tap backBtn", "wait 3" });
                session.Run(commands.ToArray());
                // Printouts here: shows[0] is the main screen, [1] the rules, [2] the first book
                // pick, and [3] the battle after it.
                commands = new List<string> { "wait 3", "show", "tap ChapterOtherCellNode/goBtn", "wait 2", "show",
                    "tap adsBtn", "wait 3", "tap startBtn", "wait 5", "show", "tap list[0]", "wait 0.5", "tap btn", "wait 2", "show" };
                // stages 1 and 2 (their foes come from the left, then the right), then the second turn of books
                commands.AddRange(Battle.Punch("left", 54));
                commands.AddRange(Battle.Punch("right", 14));
                // shows[4] is the turn after stage 2, shows[5] the same turn after the ad, and
                // shows[6] stage 3 after two books are taken.
                commands.AddRange(new[] { "show", "tap adBtn", "wait 1", "tap list[0]", "wait 0.3", "tap list[2]", "wait 0.3", "show",
                    "tap btn", "wait 3", "show" });
                // stage 3 (right, left, right), then endless.json's adventure (pool 2: a book bought); the stages go on
                // past the 3 of the list, stronger (difficulty from stage 4); the hero stands there until he falls and
                // the revive's countdown runs out
                commands.AddRange(Battle.Punch("right", 16));
                commands.AddRange(Battle.Punch("left", 19));
                commands.AddRange(Battle.Punch("right", 19));
                // shows[7] is the adventure, with btn1 its buying choice; shows[8] is stage 4.
                commands.AddRange(new[] { "show", "tap btn1", "wait 1", "tap btn4", "wait 3", "show" });
                // 470 s covers the hero's fall and the revive's countdown. shows[9] is the
                // results, and shows[10] the main screen after backBtn.
                commands.AddRange(new[] { "wait 470", "show", "tap backBtn", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // the endless cell: 3 runs today, no best yet; the rules show first
                Assert.Equal("3/3", Endless(shows[0]));
                Assert.Equal("本周最佳:0关", ShownText.Text(shows[0], "maxLabel"));
                Assert.StartsWith("无尽模式的关卡无穷无尽", ShownText.Text(ShownText.Window(shows[1], "EndlessRulesWindow"), "descLabel"));
                // before the run: one of 3 different books
                string before = ShownText.Window(shows[2], "EndlessSelectBookWindow");
                // The window's own heading is a titleLabel too; without this filter it would be
                // counted as a book.
                List<string> offered = ShownText.Texts(before, "titleLabel").Where(t => !t.StartsWith("请选择")).ToList();
                Assert.Equal(3, offered.Distinct().Count());
                Assert.Equal("已选0/1", ShownText.Text(before, "countLabel"));
                Assert.Null(ShownText.Window(shows[3], "EndlessSelectBookWindow"));

                // after stage 2 the next turn; the ad adds one more book to it
                string turn2 = ShownText.Window(shows[4], "EndlessSelectBookWindow");
                Assert.NotNull(turn2);
                Assert.Equal("第2关", ShownText.Text(shows[4], "stageLabel"));
                Assert.Equal("请选择[color=#FE7B00]1[/color]本秘籍", ShownText.Text(turn2, "titleLabel"));
                string afterAd = ShownText.Window(shows[5], "EndlessSelectBookWindow");
                Assert.Equal("请选择[color=#FE7B00]2[/color]本秘籍", ShownText.Text(afterAd, "titleLabel"));
                // The two tapped cells, list[0] and list[2], are the ones marked selected.
                Assert.Equal(2, afterAd.Split('\n').Count(l => l.Contains("EndlessSelectBookCellNode) [status=1]")));
                Assert.Equal("第3关", ShownText.Text(shows[6], "stageLabel"));

                string adventure = ShownText.Window(shows[7], "StageAdventureWindow");
                Assert.Equal("擂台边的商人向你兜售秘籍。", ShownText.Text(adventure, "descLabel"));
                Assert.Equal("第4关", ShownText.Text(shows[8], "stageLabel"));
                Assert.Null(ShownText.Window(shows[8], "StageAdventureWindow"));
                Assert.Contains("healthLabel (GTextField) \"45\"", shows[8]);

                // the results: 3 stages passed, reported, and the board read back: best 3, first place
                string results = ShownText.Window(shows[9], "GameEndlessResultsWindow");
                Assert.Equal("3", ShownText.Text(results, "descLabel2"));
                Assert.Equal("最高:3关，第1名", ShownText.Text(results, "tipsLabel"));
                // update stays true while a report is pending (see the unreachable-server test
                // below), so false means this report went through.
                JsonNode rank = SaveFile.Read(session, "rank")["rank"];
                Assert.Equal(3, (int)rank["uploadData"]["level"]);
                Assert.False((bool)rank["uploadData"]["update"]);
                // back on the main screen: the week's best, one run used
                Assert.Contains("(GameEducationWindow)", shows[10]);
                Assert.Equal("本周最佳:3关", ShownText.Text(shows[10], "maxLabel"));
                // One of the day's 3 runs is used.
                Assert.Equal("2/3", Endless(shows[10]));
            }
        }

        [Fact]
        public void TheRulesShowOnTheFirstTwoRuns_ThreeRunsADay_NoRunLeftIsRefused_TheNextDayRefills()
        {
            using (PlayerSession session = new PlayerSession())
            {
                PassChapterOne(session);
                List<string> commands = new List<string> { "wait 3", "tap ChapterOtherCellNode/infoBtn", "wait 1", "show", "tap closeButton", "wait 1", "show" };
                for (int run = 0; run < 3; run++)
                {
                    commands.AddRange(new[] { "tap ChapterOtherCellNode/goBtn", "wait 2", "show" });
                    // This is StartRun without its first two commands, since the goBtn tap and its
                    // wait come just above with a show between.
                    commands.AddRange(StartRun.Skip(2));
                    // Leaving through the pause menu still uses the run.
                    commands.AddRange(new[] { "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1", "tap confirmButton", "wait 2" });
                }
                // The show right after the refused tap catches the notice; the one after the wait
                // shows that no battle started.
                commands.AddRange(new[] { "show", "tap ChapterOtherCellNode/goBtn", "show", "wait 3", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);
                // the cell's info button: the rules and what a run gives
                string info = ShownText.Window(shows[0], "GetRewardEndlessWindow");
                Assert.StartsWith("无尽模式的关卡无穷无尽", ShownText.Text(info, "descLabel"));
                Assert.Equal(new List<string> { "海量金币", "贡献", "声望" }, ShownText.Texts(info, "titleLabel").Where(t => t != "").ToList());
                // Dropped so that shows[0] is the main screen and shows[1] to [3] are the three
                // runs' starts.
                shows.RemoveAt(0);
                Assert.Equal("3/3", Endless(shows[0]));
                // the rules before the first two runs only
                Assert.Contains("(EndlessRulesWindow)", shows[1]);
                Assert.Contains("(EndlessRulesWindow)", shows[2]);
                Assert.DoesNotContain("(EndlessRulesWindow)", shows[3]);
                Assert.Equal("点击开始战斗", ShownText.Text(shows[3], "prepareLabel"));
                // each run took one of the day's three: the fourth is refused with the count left, no battle starts
                Assert.Equal("0/3", Endless(shows[4]));
                Assert.Equal("今日剩余次数：0", ShownText.TextUnder(shows[5], "NoticeInformationNode", "titleLabel"));
                Assert.Contains("(GameEducationWindow)", shows[6]);
                // No hero guide page in the printout means the refused tap started no battle.
                Assert.DoesNotContain("HeroNode (HeroNode) [page=guide]", shows[6]);

                // the next day (the refresh time passed): the time sync gives the three runs back
                JsonNode endless = SaveFile.Read(session, "endless");
                Assert.Equal(0, (int)endless["energy"]["count"]);
                // A target time of 0 lies in the past, as it does once a day has gone by.
                endless["energy"]["targetTime"] = 0;
                SaveFile.Write(session, "endless", endless);
                // The time sync at start refills the count.
                session.Run("wait 3", "show");
                Assert.Equal("3/3", Endless(session.output));
                Assert.Equal(3, (int)SaveFile.Read(session, "endless")["energy"]["count"]);
            }
        }

        [Fact]
        public void TheAdventuresEvilChoice_TurnsTheGoodEvilValueToTheEvilSide()
        {
            using (PlayerSession session = new PlayerSession())
            {
                PassChapterOne(session);
                // stages 1 to 3 as the run above plays them, then endless.json's adventure (pool 2): the purse snatched
                List<string> commands = new List<string> { "wait 3" };
                commands.AddRange(StartRun);
                commands.AddRange(Battle.Punch("left", 54));
                commands.AddRange(Battle.Punch("right", 14));
                commands.AddRange(new[] { "tap adBtn", "wait 1", "tap list[0]", "wait 0.3", "tap list[2]", "wait 0.3", "tap btn", "wait 3" });
                commands.AddRange(Battle.Punch("right", 16));
                commands.AddRange(Battle.Punch("left", 19));
                commands.AddRange(Battle.Punch("right", 19));
                // btn2 instead of btn1 is the evil choice. shows[0] is its outcome, and shows[1]
                // the user info after leaving the run.
                commands.AddRange(new[] { "tap btn2", "wait 1", "show", "tap btn4", "wait 1", "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1",
                    "tap confirmButton", "wait 2", "tap userNode/infoBtn", "wait 1", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);
                string adventure = ShownText.Window(shows[0], "StageAdventureWindow");
                Assert.Equal("你抢走了商人的钱袋。", ShownText.Text(adventure, "descLabel"));
                // The outcome's counts in order; the second is the good/evil change that the user
                // info then shows.
                Assert.Equal(new List<string> { "100", "-10" }, ShownText.Texts(adventure, "countLabel"));
                // good/evil below 0 is 邪道 (goodevil.json)
                Assert.Equal("-10", ShownText.Text(shows[1], "goodevilLabel"));
                Assert.Equal("邪道", ShownText.Text(ShownText.Window(shows[1], "GoodEvilInfoWindow"), "titleLabel"));
            }
        }

        [Fact]
        public void AScoreWhoseReportFailed_ReachesTheBoardAtTheNextStartWithTheServerUp()
        {
            GameServer server = new GameServer(0);
            server.Start();
            // The finally stops the server even when an assertion fails.
            try
            {
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    PassChapterOne(session);
                    // a run (stage 1 cleared) while the game's server is unreachable: its report fails and stays pending
                    session.server = "http://127.0.0.1:9";
                    List<string> commands = new List<string> { "wait 3" };
                    commands.AddRange(StartRun);
                    // the third book: with either of the first two the hero outlasts these foes
                    commands[commands.IndexOf("tap list[0]")] = "tap list[2]";
                    commands.AddRange(Battle.Punch("left", 17));
                    // 650 s covers the hero's fall in stage 2 and the results; backBtn then
                    // returns to the main screen.
                    commands.AddRange(new[] { "wait 650", "tap backBtn", "wait 3" });
                    session.Run(commands.ToArray());
                    // The failed report is kept for later.
                    Assert.True((bool)SaveFile.Read(session, "rank")["rank"]["uploadData"]["update"]);

                    session.server = server.url;
                    // A new start with the server reachable sends the pending score before the
                    // board is read.
                    session.Run("wait 3", "tap rankBtn", "wait 2", "show");
                    Assert.DoesNotContain("[exception]", session.errors);
                    // This takes the board's own row only, so levelLabel is the player's and not
                    // another row's. Substring throws if the row is missing.
                    string own = session.output.Substring(session.output.IndexOf("mySelfNode (RankMySelfNode)"));
                    Assert.Equal("1关", ShownText.Text(own, "levelLabel"));
                    Assert.False((bool)SaveFile.Read(session, "rank")["rank"]["uploadData"]["update"]);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void OnlyABetterScoreIsReported_AWorseRunKeepsTheWeeksBest()
        {
            // one server for both runs, as the game's server keeps the board between sessions
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    PassChapterOne(session);
                    // first run: stage 1 cleared (its foes come from the left), the hero falls in stage 2
                    List<string> commands = new List<string> { "wait 3" };
                    commands.AddRange(StartRun);
                    commands.AddRange(Battle.Punch("left", 17));
                    // The show catches the results before backBtn closes them.
                    commands.AddRange(new[] { "wait 650", "show", "tap backBtn", "wait 3" });
                    session.Run(commands.ToArray());
                    string results = ShownText.Window(session.output, "GameEndlessResultsWindow");
                    Assert.Equal("1", ShownText.Text(results, "descLabel2"));
                    Assert.Equal("最高:1关，第1名", ShownText.Text(results, "tipsLabel"));

                    // second run: the hero falls in stage 1; 0 stages is not reported, the best stays 1
                    commands = new List<string> { "wait 3" };
                    commands.AddRange(StartRun);
                    // shows[0] is this run's results, and shows[1] the main screen after it.
                    commands.AddRange(new[] { "wait 650", "show", "tap backBtn", "wait 3", "show" });
                    session.Run(commands.ToArray());
                    Assert.DoesNotContain("[exception]", session.errors);
                    List<string> shows = ShownText.Printouts(session.output);
                    results = ShownText.Window(shows[0], "GameEndlessResultsWindow");
                    Assert.Equal("0", ShownText.Text(results, "descLabel2"));
                    // After a worse run the best stays at 1 and no report is left pending.
                    Assert.Equal("最高:1关，第1名", ShownText.Text(results, "tipsLabel"));
                    JsonNode upload = SaveFile.Read(session, "rank")["rank"]["uploadData"];
                    Assert.Equal(1, (int)upload["level"]);
                    Assert.False((bool)upload["update"]);
                    Assert.Equal("本周最佳:1关", ShownText.Text(shows[1], "maxLabel"));
                    Assert.Equal("1/3", Endless(shows[1]));
                }
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
