using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The choices inside a battle: the book picks between stages (BookWindow, GetBookWindow), the buff
    /// picks (WeaponWindow, GetBuffWindow), the ad buffs once both chapters are passed (AdGameBuffWindow) and the stage
    /// adventures (StageAdventureWindow). Each window pauses the battle; closing it lets the battle go on.
    /// </summary>
    public class BattleChoiceTests
    {
        static string Battlefield(string printout) => printout.Substring(0, printout.IndexOf("pauseBtn"));

        /// <summary>The titles and levels of a book window's cells, in order.</summary>
        static List<string> Books(string window) =>
            Regex.Matches(window, "titleLabel \\(GTextField\\) \"([^\"]*)\"\\n *levelLabel \\(GTextField\\) \"([^\"]*)\"").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList();

        /// <summary>The hero's health and the buff counter on the battlefield.</summary>
        static string HeroHealth(string printout) => ShownText.TextUnder(Battlefield(printout), "EnemyHealthNode2", "healthLabel");

        static string BuffCount(string printout) => ShownText.TextUnder(Battlefield(printout), "WeaponCountNode", "healthLabel");

        /// <summary>A save where both chapters are passed (the ad buffs and ad refreshes open), as the save file holds it.</summary>
        static void PassBothChapters(PlayerSession session)
        {
            session.Run("wait 3");
            JsonNode chapter = SaveFile.Read(session, "chapter");
            chapter["chapterId"] = 3;
            SaveFile.Write(session, "chapter", chapter);
        }

        [Fact]
        public void ABookPickedAfterAStage_FiresInTheNextStage_AndIsOfferedAgainAtItsNextLevel()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // chapter 1 (chapter.json bookStage 1, 2): stage 1's foes come from the left
                List<string> commands = new List<string>(Battle.Start("ChapterCellNode/goBtn"));
                commands.AddRange(Battle.Punch("left", 30));
                commands.AddRange(new[] { "wait 2", "show", "tap SelectBookCellNode", "wait 2", "show", "tap getBtn", "wait 1", "show" });
                commands.AddRange(Battle.Punch("left", 45));
                commands.AddRange(Battle.Punch("right", 30));
                commands.AddRange(new[] { "wait 2", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // three different books, none learned yet
                List<string> offered = Books(ShownText.Window(shows[0], "BookWindow"));
                Assert.Equal(3, offered.Count);
                Assert.Equal(3, offered.Distinct().Count());
                Assert.All(offered, b => Assert.EndsWith(" LV.1", b));
                Assert.Null(ShownText.Text(ShownText.Window(shows[0], "BookWindow"), "adsBtn"));
                string picked = offered[0].Split(' ')[0];
                Assert.Equal(picked, ShownText.Text(ShownText.Window(shows[1], "GetBookWindow"), "nameLabel"));
                // taken: the battle goes on with the next stage, where the book (回春功, a heal every 3 s) fires
                Assert.Null(ShownText.Window(shows[2], "GetBookWindow"));
                Assert.Equal("第2关", ShownText.Text(shows[2], "stageLabel"));
                Assert.Equal("回春功", picked);
                Assert.Contains("damageLabel (GRichTextField) \"回春功\"", Battlefield(shows[2]));
                // after stage 2: three different books again, the learned one at its next level
                offered = Books(ShownText.Window(shows[3], "BookWindow"));
                Assert.Equal(3, offered.Distinct().Count());
                Assert.Contains(picked + " LV.2", offered);
            }
        }

        [Fact]
        public void TheBookUpgradeAd_GivesTwoLevels_OnceABattleForItsQuality()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = new List<string>(Battle.Start("ChapterCellNode/goBtn"));
                commands.AddRange(Battle.Punch("left", 30));
                commands.AddRange(new[] { "wait 2", "tap list[1]", "wait 2", "show", "tap adsBtn", "wait 2" });
                commands.AddRange(Battle.Punch("left", 45));
                commands.AddRange(Battle.Punch("right", 30));
                commands.AddRange(new[] { "wait 2", "show", "tap list[2]", "wait 2", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // 易筋经 (book.json canViewAds): the ad is offered beside the plain pick
                string get = ShownText.Window(shows[0], "GetBookWindow");
                Assert.Equal("易筋经", ShownText.Text(get, "nameLabel"));
                Assert.Contains("(GetBookNode) [page=ads]", get);
                // watched to the end: two levels at once, so the next offer is level 3
                Assert.Contains("易筋经 LV.3", Books(ShownText.Window(shows[1], "BookWindow")));
                // the quality's one upgrade ad of the battle is used: only the plain pick now
                get = ShownText.Window(shows[2], "GetBookWindow");
                Assert.Equal("易筋经", ShownText.Text(get, "nameLabel"));
                Assert.Contains("(GetBookNode) [page=normal]", get);
            }
        }

        [Fact]
        public void OnceBothChaptersArePassed_TheBooksCanBeChangedByAnAd_OnceABattle()
        {
            using (PlayerSession session = new PlayerSession())
            {
                PassBothChapters(session);
                List<string> commands = new List<string> { "wait 3", "tap list[1]/goBtn", "wait 3", "tap startBtn", "wait 5", "tap list[0]", "wait 1", "tap getBtn", "wait 1", "tap adBtn", "wait 2" };
                commands.AddRange(Battle.Punch("left", 30));
                commands.AddRange(new[] { "wait 2", "show", "tap adsBtn", "wait 1", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                string window = ShownText.Window(shows[0], "BookWindow");
                Assert.Equal("再换一批", ShownText.Text(window, "adsBtn"));
                List<string> first = Books(window);
                // the ad watched: another three, and book.json's one refresh a battle is used
                window = ShownText.Window(shows[1], "BookWindow");
                List<string> second = Books(window);
                Assert.Equal(3, second.Distinct().Count());
                Assert.NotEqual(first, second);
                Assert.Null(ShownText.Text(window, "adsBtn"));
            }
        }

        [Fact]
        public void APreBattleBuffPicked_CountsDownAsThePunchesLand()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 5", "tap ChapterCellNode/goBtn", "wait 3", "tap startBtn", "wait 5", "show", "tap list[0]", "wait 1", "show",
                    "tap getBtn", "wait 1", "show", "tap leftPunchBtn", "wait 0.4", "tap leftPunchBtn", "wait 0.4", "tap leftPunchBtn", "wait 0.4",
                    "tap leftPunchBtn", "wait 0.4", "tap leftPunchBtn", "wait 0.4", "tap leftPunchBtn", "wait 0.4", "tap leftPunchBtn", "wait 0.4",
                    "tap leftPunchBtn", "wait 0.4", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // before the first stage: three buffs; the first one, "接下来5次攻击有几率暴击"
                string window = ShownText.Window(shows[0], "WeaponWindow");
                List<string> buffs = ShownText.Texts(window, "titleLabel").Skip(1).Take(3).ToList();
                Assert.Equal(3, buffs.Distinct().Count());
                string desc = ShownText.Texts(window, "descLabel")[0];
                string count = Regex.Match(desc, "\\d+").Value;
                Assert.Equal(buffs[0], ShownText.Text(ShownText.Window(shows[1], "GetBuffWindow"), "nameLabel"));
                // taken: the battle starts with the buff's counter full; the punches that land use it up
                Assert.Null(ShownText.Window(shows[2], "GetBuffWindow"));
                Assert.Equal(count + "/" + count, BuffCount(shows[2]));
                int left = int.Parse(BuffCount(shows[3]).Split('/')[0]);
                Assert.InRange(left, 0, int.Parse(count) - 1);
            }
        }

        [Fact]
        public void TheAdBuffsBeforeABattle_BothTakenWithTheAd_RaiseTheHero_TheNextBattleOffersTheOtherBoost()
        {
            using (PlayerSession session = new PlayerSession())
            {
                PassBothChapters(session);
                session.Run("wait 3", "tap list[1]/goBtn", "wait 3", "tap startBtn", "wait 5", "show", "tap adBtn", "wait 1", "show",
                    "tap getBtn", "wait 1", "show", "tap getBtn", "wait 1", "show", "tap list[0]", "wait 1", "show", "tap adsBtn", "wait 1", "show",
                    "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1", "tap confirmButton", "wait 2");
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // ads.json: the constant book (金钟罩) and the first of the random boosts (attack)
                string window = ShownText.Window(shows[0], "AdGameBuffWindow");
                Assert.Equal(new List<string> { "金钟罩 LV.1", "攻击提升 " }, Regex.Matches(window, "titleLabel \\(GTextField\\) \"([^\"]*)\"\\n *levelLabel \\(GTextField\\)(?: \"([^\"]*)\")?")
                    .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList());
                Assert.Equal("两个都要", ShownText.Text(window, "adBtn"));
                // the ad watched: each comes in turn
                Assert.Equal("金钟罩", ShownText.Text(ShownText.Window(shows[1], "GetBookWindow"), "nameLabel"));
                Assert.Equal("攻击提升", ShownText.Text(ShownText.Window(shows[2], "GetBookWindow"), "nameLabel"));
                // then the buff pick, whose ad doubles the count once the ad buffs are open
                Assert.NotNull(ShownText.Window(shows[3], "WeaponWindow"));
                Assert.Contains("(GetBuffNode) [page=ads]", ShownText.Window(shows[4], "GetBuffWindow"));
                // in the battle: health 110 + 5 (金钟罩), attack +2 (2 x the base attack 2), the buff's 10 counts doubled
                Assert.Equal("115", HeroHealth(shows[5]));
                Assert.Contains("damageLabel (GTextField) \"攻击+2\"", Battlefield(shows[5]));
                Assert.Equal("20/20", BuffCount(shows[5]));

                // the next battle, after a restart: the random boost is the next in ads.json's sequence
                session.Run("wait 3", "tap list[1]/goBtn", "wait 3", "tap startBtn", "wait 5", "show");
                window = ShownText.Window(session.output, "AdGameBuffWindow");
                Assert.Contains("AdBookCellNode (AdBookCellNode) [type=health]", window);
                Assert.Contains("titleLabel (GTextField) \"血量上限提升\"", window);
            }
        }

        /// <summary>Chapter 1 to its adventure after stage 2 (chapter.json adventureStage 2), as Battle.WinChapterOne plays it; then `show`.</summary>
        static List<string> ToTheAdventureOfChapterOne()
        {
            List<string> commands = new List<string>(Battle.Start("ChapterCellNode/goBtn"));
            commands.AddRange(Battle.Punch("left", 30));
            commands.AddRange(new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 1" });
            commands.AddRange(Battle.Punch("left", 45));
            commands.AddRange(Battle.Punch("right", 30));
            commands.AddRange(new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 2", "tap adBtn", "wait 2", "show" });
            return commands;
        }

        [Fact]
        public void TheMidChapterAdventure_ItsRewardDoubledByTheAd_IsKept()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = ToTheAdventureOfChapterOne();
                commands.AddRange(new[] { "tap btn1", "wait 1", "show", "tap btn5", "wait 1", "show", "tap pauseBtn", "wait 1", "tap exitBtn", "wait 1", "tap confirmButton", "wait 2", "show", "tap userNode/infoBtn", "wait 1", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                // the adventure: its story and two choices
                string adventure = ShownText.Window(shows[0], "StageAdventureWindow");
                Assert.Contains("(StageAdventureNode) [status=normal]", adventure);
                Assert.Equal("路边一位老者受了伤，正向你求助。", ShownText.Text(adventure, "descLabel"));
                Assert.Equal(new List<string> { "出手相助", "讨教功夫", "离开" }, ShownText.Texts(adventure, "titleLabel").Skip(1).Take(3).ToList());
                // the first choice, a good deed: good/evil +10 (reward 42) and a bag of gold (stageAdventureReward 1: 100 or 200),
                // or both doubled with the ad
                adventure = ShownText.Window(shows[1], "StageAdventureWindow");
                Assert.Contains("(StageAdventureNode) [status=reward]", adventure);
                Assert.Equal("老者赠你一袋金币。", ShownText.Text(adventure, "descLabel"));
                Assert.Equal(new List<string> { "善恶值", "金币" }, ShownText.Texts(adventure, "titleLabel").Skip(1).Take(2).ToList());
                List<string> counts = ShownText.Texts(adventure, "countLabel");
                Assert.Equal("10", counts[0]);
                int gold = int.Parse(counts[1]);
                Assert.Contains(gold, new[] { 100, 200 });
                Assert.Equal("双倍领取", ShownText.Text(adventure, "btn5"));
                // the ad watched: back in the battle; the rewards stay even when the battle is quit
                Assert.Null(ShownText.Window(shows[2], "StageAdventureWindow"));
                Assert.Equal("第3关", ShownText.Text(shows[2], "stageLabel"));
                Assert.Equal(ObjectConvert.toMPString(1000 + 2 * gold, 999), Battle.Gold(shows[3]));
                // the profile's good/evil value and its info window: 20 is 正道 (goodevil.json)
                Assert.Equal("20", ShownText.Text(shows[3], "goodevilLabel"));
                Assert.Equal("正道", ShownText.Text(ShownText.Window(shows[4], "GoodEvilInfoWindow"), "titleLabel"));
            }
        }

        [Fact]
        public void AnAdventureSeen_IsNotOfferedAgainAfterARestart()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // chapter 1 to its adventure (pool 1: the old man or the dice), twice, the game started anew in between
                List<string> commands = ToTheAdventureOfChapterOne();
                session.Run(commands.ToArray());
                string first = ShownText.Text(ShownText.Window(session.output, "StageAdventureWindow"), "descLabel");
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                string second = ShownText.Text(ShownText.Window(session.output, "StageAdventureWindow"), "descLabel");
                Assert.Equal(new[] { "赌坊老板邀你押大小。", "路边一位老者受了伤，正向你求助。" }, new[] { first, second }.OrderBy(t => t, System.StringComparer.Ordinal).ToArray());
                // the pool counts both: its round is over, so it starts again
                JsonNode pool = SaveFile.Read(session, "stageAdventure")["main"]["1"];
                Assert.Equal(2, (int)pool["selectIndex"]);
                Assert.Empty(pool["adventures"].AsArray());
            }
        }

        [Fact]
        public void TheDiceOfTheBet_LieOnTheCallsSideWhenWon_OnTheOtherWhenLost()
        {
            using (PlayerSession session = new PlayerSession { testTool = true })
            {
                // the test tools' adventure list: the bet (1-2) opened again and again (each window on the last), the first choice each time
                List<string> commands = new List<string> { "wait 5", "tap userLevelNode/testBtn", "wait 1", "tap TestNode/adapterNode/list[33]", "wait 1" };
                for (int i = 0; i < 3; i++)
                    commands.AddRange(new[] { "tap TestAdventureNode/adapterNode/list[1]", "wait 1", "show", "tap btn1", "wait 1", "show" });
                session.Run(commands.ToArray());
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);
                List<bool> outcomes = new List<bool>();
                for (int i = 0; i < shows.Count; i += 2)
                {
                    string call = ShownText.TextUnder(ShownText.Window(shows[i], "StageAdventureWindow"), "btn1", "titleLabel");
                    Match dice = Regex.Match(ShownText.Text(ShownText.Window(shows[i + 1], "StageAdventureWindow"), "descLabel"), "^骰子点数：(\\d)、(\\d)、(\\d)，你(赢了！|输了。)$");
                    int sum = int.Parse(dice.Groups[1].Value) + int.Parse(dice.Groups[2].Value) + int.Parse(dice.Groups[3].Value);
                    bool won = dice.Groups[4].Value == "赢了！";
                    // 11 to 18 is big, 3 to 10 small
                    Assert.Equal(won, (sum <= 10) == (call == "押小"));
                    outcomes.Add(won);
                }
                Assert.Contains(true, outcomes);
                Assert.Contains(false, outcomes);
            }
        }

        [Fact]
        public void TheDiceBet_IsWonWhenTheDiceMatchTheCall_AndItsRewardChangesTheHero()
        {
            using (PlayerSession session = new PlayerSession())
            {
                List<string> commands = Battle.WinChapterOne();
                commands.AddRange(new[] { "tap backBtn", "wait 3" });
                session.Run(commands.ToArray());
                // chapter 2 opens with an adventure (chapter.json adventureTrigger stage 0); the pool's first one was seen
                // in chapter 1, so this is the bet on the dice
                session.Run("wait 5", "tap list[2]/goBtn", "wait 3", "tap startBtn", "wait 5", "tap adBtn", "wait 2", "show",
                    "tap btn1", "wait 1", "show", "tap btn4", "wait 0.5", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                List<string> shows = ShownText.Printouts(session.output);

                string adventure = ShownText.Window(shows[0], "StageAdventureWindow");
                Assert.Equal("赌坊老板邀你押大小。", ShownText.Text(adventure, "descLabel"));
                string call = ShownText.TextUnder(adventure, "btn1", "titleLabel");
                Assert.Equal(new[] { "押大", "押小" }, new[] { call, ShownText.TextUnder(adventure, "btn2", "titleLabel") }.OrderBy(t => t, System.StringComparer.Ordinal).ToArray());
                // three dice: 11 to 18 is big, 3 to 10 small; the call wins when it matches
                adventure = ShownText.Window(shows[1], "StageAdventureWindow");
                Match dice = Regex.Match(ShownText.Text(adventure, "descLabel"), "^骰子点数：(\\d)、(\\d)、(\\d)，你(赢了！|输了。)$");
                Assert.True(dice.Success);
                int sum = int.Parse(dice.Groups[1].Value) + int.Parse(dice.Groups[2].Value) + int.Parse(dice.Groups[3].Value);
                bool won = dice.Groups[4].Value == "赢了！";
                Assert.Equal(won, (sum <= 10) == (call == "押小"));
                // the reward (stageAdventureReward 2 and 3): attack +50% of the base when won, health -10% when lost
                Assert.Equal(won ? "+50%" : "-10%", ShownText.TextUnder(adventure, "StageAdventureRewardNode", "countLabel"));
                Assert.Null(ShownText.Window(shows[2], "StageAdventureWindow"));
                Assert.Contains(won ? "damageLabel (GTextField) \"攻击+1\"" : "damageLabel (GTextField) \"血量上限-1\"", Battlefield(shows[2]));
            }
        }
    }
}
