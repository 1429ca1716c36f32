/*
 * Drives a PlayerSession through the chapter tab's chest window and checks both the printed
 * screen, through ShownText, and the save tables, through SaveFile. ChestTab, TakeRewards and Then
 * build the command array one Run takes: ChestTab opens the chest window from the main screen,
 * TakeRewards clicks through a chest's reward screens, and Then flattens single commands and
 * arrays into one list. Printouts are indexed in the order their "show" commands appear. Some
 * tests write a save table between runs to reach a state that play would reach only later: a free
 * chest's timer run out, or a combo already got.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter info, chests (free, key, ad) and the combo books, as the player reaches them from the chapter tab.</summary>
    public class ChestTests
    {
        static string[] ChestTab(params string[] commands)
        {
            // The leading waits let the main screen settle before the chapter tab (tabBtn3) and
            // its chest button are tapped; the caller's commands then run inside the chest window.
            List<string> all = new List<string> { "wait 5", "tap tabBtn3", "wait 1", "tap chestBtn", "wait 1" };
            all.AddRange(commands);
            return all.ToArray();
        }

        /// <summary>Taps through the reward screens of an opened chest (one per drop; extra taps find nothing).</summary>
        static readonly string[] TakeRewards = { "wait 3", "tap btn", "wait 1", "tap btn", "wait 1", "tap btn", "wait 1" };

        /// <summary>The commands and command lists, in order, as one session.</summary>
        static string[] Then(params object[] parts)
        {
            // Because Then returns string[], a Then call nested as a part is flattened like any
            // other array, keeping its commands in order.
            List<string> all = new List<string>();
            foreach (object part in parts)
            {
                // A part that is neither a string nor a string[] fails at the cast with an
                // InvalidCastException.
                if (part is string command) all.Add(command);
                else all.AddRange((string[])part);
            }
            return all.ToArray();
        }

        /// <summary>
        /// Every keyCountlLabel text inside the printout's ChestWindow section, in printed order;
        /// the label name is spelled as the game's node is.
        /// </summary>
        static List<string> KeyCounts(string printout) => ShownText.Texts(ShownText.Window(printout, "ChestWindow"), "keyCountlLabel");

        [Fact]
        public void ChapterInfoListsWhatTheChapterDrops()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5", "tap tabBtn3", "wait 1", "tap ChapterCellNode/infoBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string info = ShownText.Window(s.output, "ChapterInfoWindow");
                Assert.Equal(new[] { "可获得", "铁剑碎片", "斗笠碎片", "玉佩碎片", "海量金币", "陨铁" }, ShownText.Texts(info, "titleLabel"));
            }
        }

        [Fact]
        public void OpeningTheKeyChestSpendsTheKeyAndAddsAnAccessoryKeptAfterARestart()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // Four printouts: shows[0] is the chest tab before, shows[1] is 0.5 s after the
                // key chest is tapped, shows[2] is 3 s later on the reward screen, and shows[3]
                // follows TakeRewards.
                s.Run(Then(ChestTab("show", "tap ChestExchangeNode/list[1]", "wait 0.5", "show", "wait 3", "show"), Then(TakeRewards, "show")));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                // The chest window holds several key labels, so the test checks that one of them
                // reads 1/1 rather than comparing the whole list.
                Assert.Contains("1/1", KeyCounts(shows[0]));
                Assert.Contains("(ChestOpenWindow)", shows[1]);
                Assert.Matches("玉佩\\(", ShownText.TextUnder(ShownText.Window(shows[2], "ChestOpenRewardWindow"), "accNode", "nameLabel"));
                Assert.Null(ShownText.Window(shows[3], "ChestOpenRewardWindow"));
                Assert.Contains("0/1", KeyCounts(shows[3]));

                // The new accessory must appear in the weapon tab (tabBtn4), and reopening the
                // chest tab must still show the key spent.
                s.Run("wait 5", "tap tabBtn4", "wait 1", "show");
                string weaponTab = ShownText.Window(s.output, "GameEducationWindow");
                Assert.Contains("\"已有装备标题\"", weaponTab);
                Assert.Contains("(WeaponEquipCellNode) [status=NO] [subtitleStatus=equip]", weaponTab);
                s.Run(ChestTab("show"));
                Assert.Contains("0/1", KeyCounts(s.output));
            }
        }

        [Fact]
        public void TheKeyChestPaysGemsOnceTheKeyIsSpentAndRefusesWhenBothAreShort()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // First tap: the key chest opens with the key. Second tap, after its rewards: it
                // opens again, paid with gems, so shows[0] has ChestOpenWindow. Third tap: nothing
                // is left to pay, so shows[1] has no open window and has the notice.
                s.Run(Then(ChestTab("tap ChestExchangeNode/list[1]"), Then(TakeRewards,
                    "tap ChestExchangeNode/list[1]", "wait 0.5", "show"), Then(TakeRewards, "tap ChestExchangeNode/list[1]", "wait 0.1", "show")));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                Assert.Contains("(ChestOpenWindow)", shows[0]);
                Assert.DoesNotContain("(ChestOpenWindow)", shows[1]);
                // When keys are short, the count is wrapped in a red color tag.
                Assert.Contains("[color=#FF0000]0[/color]/1", KeyCounts(shows[1]));
                Assert.Equal("黄金钥匙不足，钥匙可在达叔那兑换", ShownText.TextUnder(shows[1], "NoticeInformationNode", "titleLabel"));
            }
        }

        [Fact]
        public void TheFreeChestOpensOnceAndThenWaitsForItsTimer()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // shows[0] is the tab before opening, shows[1] is the reward screen 3 s after the
                // tap, and shows[2] follows the reward taps.
                s.Run(Then(ChestTab("show", "tap ChestCellNode", "wait 3", "show"), Then(TakeRewards, "show")));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                Assert.Equal("免费(1/1)", ShownText.Texts(ShownText.Window(shows[0], "ChestWindow"), "freeCountlLabel")[0]);
                // The reward amount prints as X followed by digits.
                Assert.Matches("^X[0-9]+$", ShownText.TextUnder(ShownText.Window(shows[1], "ChestOpenRewardWindow"), "rewardNode", "countLabel"));
                // the timer shows hours and minutes, the minutes left out when there are none (at a full hour)
                Assert.Matches("^[0-9]+时([0-9]+分)?后免费$", ShownText.TextUnder(ShownText.Window(shows[2], "ChestWindow"), "ChestCellNode", "tipsLabel"));

                s.Run(ChestTab("tap ChestExchangeNode/infoBtn", "wait 1", "show"));
                // Page reads the status attribute printed on openBtn: the button offers the key
                // chest, not the free one.
                Assert.Equal("key", s.Page("openBtn", "status"));
                Assert.Equal("宝箱掉落一栏", ShownText.Text(ShownText.Window(s.output, "ChestRuleWindow"), "titleLabel"));
            }
        }

        [Fact]
        public void EachStartDrawsAnew_TheFreeChestOnCopiesOfOneSaveGivesOtherRewards()
        {
            using (PlayerSession original = new PlayerSession())
            {
                original.Run("wait 3");
                List<string> rewards = new List<string>();
                for (int i = 0; i < 3; i++)
                {
                    // no seed given: the engine draws a new one at each start
                    using (PlayerSession copy = new PlayerSession { seed = null })
                    {
                        // The copy's folder must exist and hold the original's files before Run,
                        // so every copy starts from that same save.
                        Directory.CreateDirectory(copy.saveFolder);
                        foreach (string file in Directory.GetFiles(original.saveFolder))
                            File.Copy(file, Path.Combine(copy.saveFolder, Path.GetFileName(file)));
                        copy.Run(ChestTab("tap ChestCellNode", "wait 3", "show", "tap btn", "wait 1", "show"));
                        Assert.DoesNotContain("[exception]", copy.errors);
                        // Each entry joins the ChestOpenRewardWindow sections of both printouts;
                        // string.Join treats a null section as empty.
                        rewards.Add(string.Join("", ShownText.Printouts(copy.output).Select(show => ShownText.Window(show, "ChestOpenRewardWindow"))));
                    }
                }
                Assert.All(rewards, reward => Assert.Contains("rewardNode", reward));
                // The test passes when at least two of the three reward printouts differ.
                Assert.NotEqual(1, rewards.Distinct().Count());
            }
        }

        [Fact]
        public void TheAdChestOpensAfterTheAd()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // list[2] is the ad chest; shows[0] is taken 0.5 s after the tap, and shows[1]
                // follows its rewards.
                s.Run(Then(ChestTab("tap ChestExchangeNode/list[2]", "wait 0.5", "show"), Then(TakeRewards, "show")));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                Assert.Contains("(ChestOpenWindow)", shows[0]);
                Assert.Contains("免费(1/2)", ShownText.Texts(ShownText.Window(shows[1], "ChestWindow"), "freeCountlLabel"));
            }
        }

        [Fact]
        public void TheFreeChestComesBackWhenItsTimerRunsOut()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run(Then(ChestTab("tap ChestCellNode"), TakeRewards));
                JsonNode chests = SaveFile.Read(s, "chest");
                // Opening the free chest used its one free count.
                Assert.Equal(0, (int)chests["chest"]["1"]["free"]["count"]);
                // the save as it is once the refresh time has passed (Global.updateChest checks it every second)
                chests["chest"]["1"]["free"]["targetTime"] = 0;
                SaveFile.Write(s, "chest", chests);

                // The wait inside the chest tab gives the per-second refresh time to run before
                // the printout.
                s.Run(ChestTab("wait 2", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Equal("free", s.Page("openBtn", "status"));
                Assert.Contains("免费(1/1)", ShownText.Texts(ShownText.Window(s.output, "ChestWindow"), "freeCountlLabel"));
                // The refill is also written back to the save, not just shown.
                Assert.Equal(1, (int)SaveFile.Read(s, "chest")["chest"]["1"]["free"]["count"]);
            }
        }

        [Fact]
        public void TheBookTabShowsACombo()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run(ChestTab("tap BookChapterNode/list[0]", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                string combo = ShownText.Window(s.output, "ComboWindow");
                // Before the combo is got, its name prints as ??? and the tip names the chapter
                // that reveals it.
                Assert.Equal("???", ShownText.Text(combo, "titleLabel"));
                Assert.Equal("通过少林寺可发现", ShownText.Text(combo, "tipsLabel"));

                // a combo is got in battle (chapter 2 on) when the hero's books make it: the save as it is then
                JsonNode combos = SaveFile.Read(s, "combo");
                foreach (JsonNode item in combos["combo"]["list"].AsArray())
                    if ((int)item["id"] == 1) item["status"] = 2;
                SaveFile.Write(s, "combo", combos);
                s.Run(ChestTab("show", "tap BookChapterNode/list[0]", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                // With one of the two combos got, progress prints as 1/2 and 50%.
                Assert.Equal("收集进度50%(1/2)", ShownText.TextUnder(ShownText.Printouts(s.output)[0], "BookExchangeNode", "titleLabel"));
                combo = ShownText.Window(s.output, "ComboWindow");
                Assert.Equal("金刚不坏", ShownText.Text(combo, "titleLabel"));
                // Once the combo is got, its description is no longer the placeholder question
                // marks.
                Assert.NotEqual("??????", ShownText.Text(combo, "descLabel"));
            }
        }
    }
}
