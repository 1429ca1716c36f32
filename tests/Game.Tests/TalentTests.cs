/*
 * Tests the talent tab through scripted sessions. They tap upgrade buttons and read the talent's
 * level label, the gold count and the bonus texts the hero gets. Gold takes its value from the
 * last printed goldNode, so a later printout wins. A second Run in the same session starts from
 * the save the first one left, which is how the tests check that progress is kept.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The talent tab: the default martial art (talents) upgraded, martial arts learnt and kept.</summary>
    public class TalentTests
    {
        /// <summary>
        /// This is the upgrade button of the default martial art's upgrade node, under
        /// TablentLearnNode.
        /// </summary>
        const string Upgrade = "tap TablentLearnNode/upgradeNode/upgradeBtn";

        /// <summary>
        /// Cuts the output at its last "goldNode" and returns the first countLabel text after that
        /// point. LastIndexOf gives -1 when goldNode was never printed, and Substring then throws.
        /// </summary>
        static string Gold(string output) => Regex.Match(output.Substring(output.LastIndexOf("goldNode")), "countLabel \\(GTextField\\) \"([^\"]*)\"").Groups[1].Value;

        [Fact]
        public void TalentUpgradedSpendsGoldAndRaisesTheHerosHealth()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // infoBtn opens TalentRuleWindow, and the first `show` captures it. Then one
                // upgrade is made and a second `show` taken.
                s.Run("wait 5", "tap tabBtn2", "wait 1", "tap TalentNode/infoBtn", "wait 1", "show", "tap adsBtn", "wait 1",
                      Upgrade, "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("(TalentRuleWindow)", s.output);
                // One upgrade takes the talent from level 1 to level 2 of 31.
                Assert.Contains("levelLabel (GTextField) \"等级.2/31\"", s.output);
                // The first upgrade costs 100, so 1000 − 100 = 900.
                Assert.Equal("900", Gold(s.output));
                // the first upgrade (by the sequence) is health: 10 -> 16, what HeroData.growthHealth reads
                Assert.Contains("血量上限+[color=#00FFFF]16[/color]", s.output);

                // This second Run starts from the saved state, so the same level and gold are
                // expected to come back.
                s.Run("wait 3", "tap tabBtn2", "wait 1", "show");
                Assert.Contains("levelLabel (GTextField) \"等级.2/31\"", s.output);
                Assert.Equal("900", Gold(s.output));
            }
        }

        [Fact]
        public void TalentUpgradeIsRefusedWhenGoldIsShort()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // costs 100, 120, 144, 172.8, 207.4, 248.8: 1000 gold pays six upgrades, not the seventh (298.6)
                s.Run("wait 5", "tap tabBtn2", "wait 1", Upgrade, Upgrade, Upgrade, Upgrade, Upgrade, Upgrade, "wait 1",
                      Upgrade, "wait 0.1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // The level is 1 + 6 paid upgrades = 7. The refused seventh doesn't count.
                Assert.Contains("levelLabel (GTextField) \"等级.7/31\"", s.output);
                Assert.Contains("titleLabel (GRichTextField) \"金币不足！\"", s.output);
                // 1000 − (100 + 120 + 144 + 172.8 + 207.4 + 248.8) = 1000 − 993 = 7, which is less
                // than the seventh cost of 298.6.
                Assert.Equal("7", Gold(s.output));
                // The upgrade node itself switches to its notEnough status, apart from the notice
                // text.
                Assert.Contains("upgradeNode (TablentUpgradeNode) [status=notEnough]", s.output);
            }
        }

        [Fact]
        public void MartialArtLearnt_KeptAfterARestart_ItsUpgradeWaitsForTheUserLevel()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // list[1] is tapped once to learn the art and again after 1 s to try an upgrade.
                // Then list[2] is tapped for the locked art.
                s.Run("wait 5", "tap tabBtn2", "wait 1", "tap TalentNode/list[1]/upgradeNode/upgradeBtn", "wait 1",
                      "tap TalentNode/list[1]/upgradeNode/upgradeBtn", "tap TalentNode/list[2]/upgradeNode/upgradeBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // 太极拳 learnt (level 1: attack +2, health +10); its upgrade needs user level 2, so the second tap does nothing
                Assert.Matches("TablentCellNode \\(TablentCellNode\\) \\[status=normal\\]\\n.*\\n.*\\n.*\\n.*\"太极拳\"\\n.*\"等级.1/10\"", s.output);
                Assert.Contains("needLabel (GTextField) \"人物等级需2级\"", s.output);
                Assert.Contains("攻击+[color=#00FFFF]4[/color]", s.output);
                // Health 20 is the talents' 10 plus the learnt art's 10, and attack shows its
                // total in the same way.
                Assert.Contains("血量上限+[color=#00FFFF]20[/color]", s.output);
                // Learning spent no gold: 1000 is printed in short form as "1K".
                Assert.Equal("1K", Gold(s.output));
                // 金刚掌 stays locked until its chapter is passed
                Assert.Matches("TablentCellNode \\(TablentCellNode\\) \\[status=lock\\]\\n.*\\n.*\\n.*\\n.*\"金刚掌\"\\n.*\"等级.0/10\"", s.output);

                // kept after a restart: the art's level and what it adds to the hero
                s.Run("wait 5", "tap tabBtn2", "wait 1", "show");
                // After the restart the art is still at level 1, and its bonuses are still in the
                // hero's totals.
                Assert.Matches("\"太极拳\"\\n.*\"等级.1/10\"", s.output);
                Assert.Contains("攻击+[color=#00FFFF]4[/color]", s.output);
                Assert.Contains("血量上限+[color=#00FFFF]20[/color]", s.output);
            }
        }
    }
}
