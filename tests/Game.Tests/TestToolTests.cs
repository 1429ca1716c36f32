using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's test tools: a test button only when the setting (GAME_TEST_TOOL=1) is on; its list opens
    /// the windows its entries name, asks the server's time, makes accessories, and jumps to a chapter's battle.</summary>
    public class TestToolTests
    {
        /// <summary>
        /// Selects the entry at that index in the test window's list.
        /// </summary>
        static string Entry(int index) => "tap TestNode/adapterNode/list[" + index + "]";

        static List<string> Printouts(string output)
        {
            List<string> printouts = new List<string>();
            // The lookahead splits just before each line starting a printout and keeps that header
            // in the part. Multiline lets ^ match at every line. Log text before the first
            // printout fails the StartsWith check and is dropped.
            foreach (string part in Regex.Split(output, "^(?=GRoot \\(GRoot\\))", RegexOptions.Multiline))
                if (part.StartsWith("GRoot (GRoot)")) printouts.Add(part);
            return printouts;
        }

        [Fact]
        public void TestButtonOnlyWithTheSetting_ItsEntriesOpenWhatTheyName()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5", "show", "tap userLevelNode/testBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // Without the setting, the button is neither printed nor tappable.
                Assert.DoesNotContain("testBtn (GButton)", s.output);
                Assert.Contains("tap: nothing visible at userLevelNode/testBtn", s.output);
                Assert.DoesNotContain("(TestWindow)", s.output);

                s.testTool = true;
                s.Run("wait 5", "tap userLevelNode/testBtn", "wait 1", "show", Entry(79), "wait 3", Entry(74), "wait 1",
                    Entry(68), "wait 1", "show", Entry(71), "wait 1", "show", Entry(72), "wait 1", "show", Entry(1), "wait 1", "show",
                    Entry(2), "wait 1", "show", Entry(33), "wait 1", "tap TestAdventureNode/adapterNode/list[0]", "wait 1", "show",
                    Entry(52), "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // NTP测试: the server's time asked for 100 times, one after another, and the summary logged
                Assert.Matches("count:100, total:[0-9.]+, average:", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(TestWindow)", shows[0]);
                string[] opened = { "(OfflineRewardWindow)", "(RateWindow)", "(RankGetRewardWindow)", "(TestUIWindow)", "(TestBookWindow)",
                    "(StageAdventureWindow)" };
                // shows[i] is taken just before entry i is tapped and shows[i + 1] just after, so
                // each window must appear only through its own entry.
                for (int i = 0; i < opened.Length; i++)
                {
                    Assert.DoesNotContain(opened[i], shows[i]);
                    Assert.Contains(opened[i], shows[i + 1]);
                }
                // chapter 2's battle, all windows closed
                Assert.DoesNotContain("(TestWindow)", shows[7]);
                // Entry 52's printout must show the battle's stage and start prompt with the test
                // window gone.
                Assert.Contains("stageLabel (GTextField) \"第1关\"", shows[7]);
                Assert.Contains("prepareLabel (GTextField) \"点击开始战斗\"", shows[7]);

                // 一键出史诗+满级配饰: three accessories of the top tiers (acc.json 6, 7, 8) on the weapon tab
                s.Run("wait 5", "tap tabBtn4", "wait 1", "show", "tap WeaponListNode/list[0]", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                shows = Printouts(s.output);
                // A single \d matches one digit, so exactly three acc icons must appear in the
                // first printout.
                Assert.Equal(3, Regex.Matches(shows[0], "<ui://CommonUI/acc\\d>").Count);
                // EndsWith allows for text in front of the tier in the name.
                Assert.EndsWith("玉佩(传奇高阶)", ShownText.Text(ShownText.Window(shows[1], "ACCUpgradeWindow"), "nameLabel"));
            }
        }
    }
}
