/*
 * Drives the travel tab through PlayerSession and checks missions from the printouts. One mission
 * is claimed with the ad doubling its reward. One is tapped before its time and later claimed
 * without the ad, and the result is checked again after a restart. One mission's cooldown keeps it
 * from being begun again.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Missions on the travel tab: begun, waited, claimed (with the ad double).</summary>
    public class MissionTests
    {
        /// <summary>
        /// Returns the first whole line of output that matches pattern, or an empty string when
        /// none does; pattern is used as a regular expression, not escaped.
        /// </summary>
        static string Line(string output, string pattern) => Regex.Match(output, "^.*" + pattern + ".*$", RegexOptions.Multiline).Value;

        [Fact]
        public void MissionBegunWaitedAndClaimedWithTheAdDouble()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5", "tap tabBtn1", "wait 1", "tap TravelNode/list[0]/goBtn", "wait 2", "show",
                      "wait 59", "tap TravelNode/list[0]/goBtn", "wait 1", "tap btn5", "wait 1", "show");
                // Page searches the whole output, which holds both printouts, and returns the
                // first match, so this reads the status from the printout taken while the mission
                // ran.
                Assert.Equal("doing", s.Page("MissionCellNode", "status"));
                // About 3 s after the mission began, the countdown shows 56 to 59 s; the range
                // allows for the player's timing.
                Assert.Matches("\"00:00:5[6-9]\"", s.output);
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("(GetRewardWindow)", s.output);
                // mission 1 gives 100 gold, 10 iron, 5 honour: the ad doubles each once
                Assert.Contains("countLabel (GTextField) \"X200\"", s.output);
                Assert.Contains("countLabel (GTextField) \"X20\"", s.output);
                // LastIndexOf picks the final printout's gold node; 1000 starting gold plus the
                // doubled 200 reads 1.2K.
                Assert.Contains("\"1.2K\"", Line(s.output.Substring(s.output.LastIndexOf("goldNode")), "countLabel"));
            }
        }

        [Fact]
        public void MissionIsNotClaimedBeforeItsTimeAndClaimsOnceWithoutTheAd()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5", "tap tabBtn1", "wait 1", "tap TravelNode/list[0]/goBtn", "wait 30",
                      "tap TravelNode/list[0]/goBtn", "wait 1", "show",
                      "wait 30", "tap TravelNode/list[0]/goBtn", "wait 1", "tap btn4", "wait 1",
                      "tap GetRewardMainNode/adapterNode/mainNode/btn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string early = s.output.Substring(0, s.output.IndexOf("LocusAnimationNode"));
                string claimed = s.output.Substring(s.output.IndexOf("LocusAnimationNode"));
                // a tap before its time changes nothing: still running down, nothing added
                Assert.Contains("MissionCellNode (MissionCellNode) [status=doing]", early);
                // After the 30 s wait and the one-second wait, the countdown sits near 30 s; the
                // range allows a second either way.
                Assert.Matches("\"00:00:(29|30|31)\"", early);
                Assert.DoesNotContain("(MissionRewardWindow)", early);
                // The first countLabel after ironNode in the early part is the iron held, still 0.
                Assert.Contains("\"0\"", Line(early.Substring(early.IndexOf("ironNode")), "countLabel"));
                // after its time: claimed without the ad, 10 iron once
                Assert.Contains("\"10\"", Line(claimed.Substring(claimed.IndexOf("ironNode")), "countLabel"));
                Assert.Contains("MissionCellNode (MissionCellNode) [status=normal]", claimed);

                // kept after a restart: claimed once, the mission can be begun again
                s.Run("wait 3", "tap tabBtn1", "wait 1", "show");
                // Run replaces output with this restart's printout alone, so the iron read here
                // comes from the save.
                Assert.Contains("\"10\"", Line(s.output.Substring(s.output.IndexOf("ironNode")), "countLabel"));
                Assert.Contains("goBtn (MissionBtn) \"开始\"", s.output);
            }
        }

        [Fact]
        public void MissionWithACooldownCannotBeBegunUntilItEnds()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // mission 2: 300 s, then 600 s of cooldown after each run
                s.Run("wait 5", "tap tabBtn1", "wait 1", "tap TravelNode/list[1]/goBtn", "wait 301",
                      "tap TravelNode/list[1]/goBtn", "wait 1", "tap btn4", "wait 1", "tap GetRewardMainNode/adapterNode/mainNode/btn",
                      "wait 1", "tap TravelNode/list[1]/goBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // A normal cell must appear somewhere before a cooldown cell in the printout, the
                // pattern spanning lines.
                Assert.Matches("MissionCellNode \\(MissionCellNode\\) \\[status=normal\\][\\s\\S]*MissionCellNode \\(MissionCellNode\\) \\[status=cooldown\\]", s.output);
                // 600 s of cooldown less about 2 s of waits since the claim gives 09:58; the range
                // allows some drift.
                Assert.Matches("\"00:09:5[6-9]\"", s.output);
            }
        }
    }
}
