/*
 * Plays task adventures from the main screen's task button through to their reward windows, and
 * checks the energy and gold they change. Count reads a resource node's countLabel from that
 * node's last appearance in the output. Energy starts at 30 and gold at 1000, and each test traces
 * its costs and gains from those values. A second Run in the same session starts from the saved
 * state, to check that rewards and task progress are kept.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Task adventures: TaskBtn → TaskWindow → the tavern's TaskAdventureWindow, the cliff's
    /// SelectTaskAdventureWindow / CliffAdventureWindow.</summary>
    public class TaskTests
    {
        /// <summary>
        /// The task list's first entry opens the tavern and its second entry opens the cliff; both
        /// commands tap that entry's goBtn.
        /// </summary>
        const string OpenTavern = "tap TaskMainNode/adapterNode/mainNode/list[0]/goBtn";
        const string OpenCliff = "tap TaskMainNode/adapterNode/mainNode/list[1]/goBtn";
        /// <summary>
        /// This button closes GetRewardWindow and returns to the task list.
        /// </summary>
        const string CloseReward = "tap GetRewardMainNode/adapterNode/mainNode/btn";

        /// <summary>
        /// Like Gold in the talent tests, but for any node name. It throws if the node was never
        /// printed, and returns "" if no countLabel follows it.
        /// </summary>
        static string Count(string output, string node) => Regex.Match(output.Substring(output.LastIndexOf(node)), "countLabel \\(GTextField\\) \"([^\"]*)\"").Groups[1].Value;

        [Fact]
        public void TavernAdventurePlayedToItsReward()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // two steps, each 5 energy for 200 gold, then the closing step with the total
                s.Run("wait 5", "tap taskBtn", "wait 1", OpenTavern, "wait 1", "tap costBtn", "wait 2", "tap costBtn", "wait 2", "show",
                      "tap btn1", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("descLabel (GTextField) \"事件内容: 共花费10体力，完成2次委托\"", s.output);
                // Only the last printout is checked, so the reward counts come from the state
                // after the claim.
                string end = s.output.Substring(s.output.LastIndexOf("GRoot (GRoot)"));
                Assert.Contains("(GetRewardWindow)", end);
                // Two steps × 200 gold = 400.
                Assert.Contains("countLabel (GTextField) \"X400\"", end);
                // 30 − 2 × 5 = 20 energy.
                Assert.Equal("20/30", Count(end, "energyNode"));
                // 1000 + 400 = 1400 gold, printed as "1.4K".
                Assert.Equal("1.4K", Count(end, "goldNode"));

                // kept after a restart
                s.Run("wait 3", "show");
                // The same gold after the restart shows the reward was saved.
                Assert.Equal("1.4K", Count(s.output, "goldNode"));
            }
        }

        [Fact]
        public void TaskDoneForTheDayIsRefusedUntilItsRefresh()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // Plays the tavern to its end, claims and closes the reward, then taps the
                // tavern's goBtn again. The single `show` comes last.
                s.Run("wait 5", "tap taskBtn", "wait 1", OpenTavern, "wait 1", "tap costBtn", "wait 2", "tap costBtn", "wait 2",
                      "tap btn1", "wait 1", CloseReward, "wait 1", OpenTavern, "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("(SimpleAlertWindow)", s.output);
                Assert.Contains("contentLabel (GRichTextField) \"今日的委托已完成，明日再来\"", s.output);
                // The script's only printout is the one after the second open, so the tavern
                // window never opened again.
                Assert.DoesNotContain("(TaskAdventureWindow)", s.output);
                // The refresh countdown is checked by its pattern only (two digits each for hours,
                // minutes and seconds), since its value depends on the clock.
                Assert.Matches("timeLabel \\(GTextField\\) \"\\[color=#FE7B00\\]\\d\\d:\\d\\d:\\d\\d\\[/color\\]后刷新\"", s.output);
            }
        }

        [Fact]
        public void TaskLeftMidwayKeepsItsProgress()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // one step done, then "离开": the claim list shows what was got; the task goes on at its second step
                s.Run("wait 5", "tap taskBtn", "wait 1", OpenTavern, "wait 1", "tap costBtn", "wait 2", "tap btn2", "wait 1",
                      "tap btn1", "wait 1", CloseReward, "wait 1", OpenTavern, "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("descLabel (GRichTextField) \"一位侠客愿意同你切磋，赢了有赏。\"", s.output);
                // One of the two steps is left.
                Assert.Contains("remainLabel (GTextField) \"剩余1次\"", s.output);
                // Only one step paid: 1000 + 200 = 1200, printed as "1.2K".
                Assert.Equal("1.2K", Count(s.output, "goldNode"));
            }
        }

        [Fact]
        public void CliffTaskChosenPlayedToItsReward()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // the cliff offers two task groups; 参悟石壁 costs 5 energy and gives 10 gems
                s.Run("wait 5", "tap taskBtn", "wait 1", OpenCliff, "wait 1", "show", "tap btn1", "wait 2", "tap btn1", "wait 1",
                      "tap btn1", "wait 1", "show", CloseReward, "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("(SelectTaskAdventureWindow)", s.output);
                Assert.Contains("descLabel (GRichTextField) \"思过崖上有两处可去：崖顶石壁，崖下山寨。\"", s.output);
                Assert.Contains("descLabel (GRichTextField) \"你渐渐领悟了剑意。\"", s.output);
                Assert.Contains("titleLabel (GTextField) \"元宝\"", s.output);
                Assert.Contains("countLabel (GTextField) \"X10\"", s.output);
                // One step at 5 energy: 30 − 5 = 25.
                Assert.Equal("25/30", Count(s.output, "energyNode"));
                // back at the choice: only the other group is left
                string end = s.output.Substring(s.output.LastIndexOf("GRoot (GRoot)"));
                // The last printout, taken after the reward is closed, shows the choice window
                // again with only one place left.
                Assert.Contains("descLabel (GRichTextField) \"思过崖上还有一处可去。\"", end);
            }
        }
    }
}
