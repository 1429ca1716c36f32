/*
 * Each test drives a PlayerSession with scripted tap, wait and show commands, then checks the
 * label texts printed to its output and the ad counter read back through SaveFile. The ad tests go
 * through the energy node and the ad window's button. The regeneration test overwrites the energy
 * save and lets game time pass.
 */
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>Energy by watching an ad: the main screen's energy node, AdEnergyWindow, and regeneration.</summary>
    public class EnergyTests
    {
        [Fact]
        public void WatchingTheAdAddsEnergyAndCountsTheAd()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // ads.json: 10 energy an ad, 3 ads a day
                session.Run("wait 3", "tap energyNode", "wait 1", "show", "tap adsBtn", "wait 1", "show", "tap energyNode", "wait 1", "show");
                // The errors are checked first, so a failure caused by an exception is reported as
                // that rather than as a missing label.
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("countLabel (GTextField) \"X10\"", session.output);
                Assert.Contains("limitLabel (GTextField) \"今日剩余次数：3\"", session.output);
                // Take away the ad's 10 from 40 and the count was 30, the cap, before the ad. The
                // ad then lifts the total past the cap instead of being clamped to it.
                Assert.Contains("countLabel (GTextField) \"40/30\"", session.output);
                Assert.Contains("limitLabel (GTextField) \"今日剩余次数：2\"", session.output);
                // The ads save counts ads watched for energy, so one watch leaves it at 1.
                Assert.Equal(1, (int)SaveFile.Read(session, "ads")["energyAdsCount"]);
            }
        }

        [Fact]
        public void PastTheDaysAdLimitNoEnergyIsAdded()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 3",
                    "tap energyNode", "wait 1", "tap adsBtn", "wait 1",
                    "tap energyNode", "wait 1", "tap adsBtn", "wait 1",
                    "tap energyNode", "wait 1", "tap adsBtn", "wait 1",
                    "tap energyNode", "wait 1", "show", "tap adsBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                // the window shows none left (its button disabled); an ad watched anyway adds nothing
                Assert.Contains("limitLabel (GTextField) \"今日剩余次数：0\"", session.output);
                // Three counted ads on top of the cap: 30 + 3 × 10 = 60.
                Assert.Contains("countLabel (GTextField) \"60/30\"", session.output);
                // A fourth ad that counted would show 70, so the absence of that text shows the
                // watch past the limit added nothing.
                Assert.DoesNotContain("countLabel (GTextField) \"70/30\"", session.output);
                // The counter stops at the day's limit of 3 although four ads were watched.
                Assert.Equal(3, (int)SaveFile.Read(session, "ads")["energyAdsCount"]);
            }
        }

        [Fact]
        public void EnergyRegeneratesWithTime()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 2");
                // The save is replaced after the session has run for 2 s. It sets 10 energy and a
                // refresh target of 0, and the next show still prints 10/30.
                SaveFile.Write(session, "energy", JsonNode.Parse("{\"energy\":{\"currentCount\":10,\"refreshTargetTime\":0}}"));
                // energy.json: one energy each 300 s, up to 30
                session.Run("wait 3", "show", "wait 610", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("countLabel (GTextField) \"10/30\"", session.output);
                // 610 s at one energy per 300 s gives two whole steps (610 / 300 = 2, remainder 10
                // s), so 10 becomes 12.
                Assert.Contains("countLabel (GTextField) \"12/30\"", session.output);
            }
        }
    }
}
