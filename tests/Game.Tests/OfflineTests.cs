using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Offline earnings (issue 21): the main screen's offline button, OfflineRewardWindow, claimOfflineReward.</summary>
    public class OfflineTests
    {
        /// <summary>Sets the save's last offline reward time back by the given seconds (the player was away that long).</summary>
        static void SetAway(PlayerSession session, int seconds)
        {
            JsonNode offline = SaveFile.Read(session, "offline");
            offline["lastRewardTime"] = (int)offline["lastRewardTime"] - seconds;
            SaveFile.Write(session, "offline", offline);
        }

        [Fact]
        public void RewardsForTheTimeAwayAreClaimedOnceAndDoubledByTheAd()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 2");
                SetAway(session, 3 * 3600);
                // offline.json: 10 gold (chapter 1's reward) for each 60 s away, twice that after the ad
                session.Run("wait 2", "tap offlineBtn", "wait 1", "show", "tap getBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Matches("timeLabel \\(GTextField\\) \"挂机时间 03:00:\\d\\d\"", session.output);
                Assert.Contains("countLabel (GTextField) \"X1800\"", session.output);
                Assert.Contains("(GetRewardWindow)", session.output);
                Assert.Contains("countLabel (GTextField) \"X3.6K\"", session.output);
                Assert.Equal(1000 + 3600, (double)SaveFile.Read(session, "resource")["main"]["1"]["count"]);

                // claimed: the time starts again, and the button gives nothing more
                session.Run("wait 2", "tap offlineBtn", "wait 1", "tap getBtn", "wait 1", "show");
                Assert.DoesNotContain("(GetRewardWindow)", session.output);
                Assert.Equal(1000 + 3600, (double)SaveFile.Read(session, "resource")["main"]["1"]["count"]);
            }
        }

        [Fact]
        public void TimeAwayCountsUpToTheCap()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 2");
                SetAway(session, 20 * 3600);
                session.Run("wait 2", "tap offlineBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                // offline.json maxTime 28800 s: 8 hours, 480 times 10 gold
                Assert.Contains("timeLabel (GTextField) \"挂机时间 08:00:00\"", session.output);
                Assert.Contains("countLabel (GTextField) \"X4800\"", session.output);
            }
        }
    }
}
