using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Offline earnings: the main screen's offline button, OfflineRewardWindow, claimOfflineReward.</summary>
    public class OfflineTests
    {
        /// <summary>Sets the save's last offline reward time back by the given seconds (the player was away that long).</summary>
        static void SetAway(PlayerSession session, int seconds)
        {
            JsonNode offline = SaveFile.Read(session, "offline");
            // Moving the stored time back is the same as having been away that many seconds,
            // assuming the value is in seconds.
            offline["lastRewardTime"] = (int)offline["lastRewardTime"] - seconds;
            SaveFile.Write(session, "offline", offline);
        }

        [Fact]
        public void RewardsForTheTimeAwayAreClaimedOnceAndDoubledByTheAd()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // A first run, so the save holds an offline record for SetAway to move back.
                session.Run("wait 2");
                SetAway(session, 3 * 3600);
                // offline.json: 1 gold (chapter 1's reward) for each second away, as the window's rate says; twice that after the ad
                session.Run("wait 2", "tap offlineBtn", "wait 1", "show", "tap getBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Matches("timeLabel \\(GTextField\\) \"挂机时间 03:00:0\\d\"", session.output);
                Assert.Contains("countLabel (GTextField) \"+1/秒\"", session.output);
                // 3 h is 10800 s, plus the shown last digit: 03:00:07 gives 10807.
                int away = int.Parse(Regex.Match(session.output, "timeLabel \\(GTextField\\) \"挂机时间 03:00:0(\\d)\"").Groups[1].Value) + 3 * 3600;
                Assert.Contains("countLabel (GTextField) \"X" + away + "\"", session.output);
                Assert.Contains("(GetRewardWindow)", session.output);
                // claimed a moment later than shown: up to a second more
                double gold = (double)SaveFile.Read(session, "resource")["main"]["1"]["count"];
                // With away 10807 the gold must be between 22614 and 22616.
                Assert.InRange(gold, 1000 + 2 * away, 1000 + 2 * (away + 1));

                // claimed: the time starts again, and the button gives nothing more
                session.Run("wait 2", "tap offlineBtn", "wait 1", "tap getBtn", "wait 1", "show");
                // output holds only this run's printouts, so the earlier GetRewardWindow does not
                // count here.
                Assert.DoesNotContain("(GetRewardWindow)", session.output);
                Assert.Equal(gold, (double)SaveFile.Read(session, "resource")["main"]["1"]["count"]);
            }
        }

        [Fact]
        public void TimeAwayCountsUpToTheCap()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 2");
                // 20 h is 72000 s, well past the cap.
                SetAway(session, 20 * 3600);
                session.Run("wait 2", "tap offlineBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                // offline.json maxTime 28800 s: 8 hours, 1 gold a second
                Assert.Contains("timeLabel (GTextField) \"挂机时间 08:00:00\"", session.output);
                Assert.Contains("countLabel (GTextField) \"X28800\"", session.output);
            }
        }
    }
}
