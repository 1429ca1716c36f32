/*
 * Each test runs scripted commands through a PlayerSession and checks the UI tree that every
 * `show` prints. Splitting the output on "GRoot (GRoot)" gives the text before the first printout
 * at index 0 and then one piece per `show`, so shows[1] is the first printout. The first test
 * boots on a fresh save and then on the save that run left, and reads the clock offset the session
 * writes to its save folder. The second test needs testTool on so the test button is there.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootsIntoTheMainScreenWhoseTabsSwitchPages_FreshAndAgainWithTheSave()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // The session and its save folder stay the same across both passes, so the second
                // pass starts from what the first one saved.
                foreach (bool again in new[] { false, true })
                {
                    // Each pass waits 5 + 5 × 1 = 10 s in all. The tabs are tapped in the order 1,
                    // 2, 4, 5, 3, so the last printout shows tab 3.
                    session.Run("show", "wait 5", "show", "tap tabBtn1", "wait 1", "show", "tap tabBtn2", "wait 1", "show",
                        "tap tabBtn4", "wait 1", "show", "tap tabBtn5", "wait 1", "show", "tap tabBtn3", "wait 1", "show");
                    Assert.DoesNotContain("[exception]", session.errors);
                    string[] shows = session.output.Split("GRoot (GRoot)");
                    // The script has seven `show` commands, and the split adds the leading piece
                    // before the first printout: 7 + 1 = 8.
                    Assert.Equal(8, shows.Length);
                    Assert.Contains("LoadingNode (LoadingNode)", shows[1]);
                    Assert.Contains("(GameEducationWindow)", shows[2]);
                    Assert.DoesNotContain("LoadingNode", shows[2]);
                    // shows[3] to shows[7] follow the taps on tabBtn1, 2, 4, 5 and 3, in that
                    // order.
                    Assert.Contains("TravelNode (TravelNode)", shows[3]);
                    Assert.Contains("TalentNode (TalentNode)", shows[4]);
                    Assert.Contains("WeaponEquipNode (WeaponEquipNode)", shows[5]);
                    Assert.Contains("OrderNode (OrderNode)", shows[6]);
                    Assert.Contains("ChapterNode (ChapterNode)", shows[7]);
                    // TravelNode is gone once tab 3 is open, so a tab replaces the page of the
                    // last one and doesn't stack on it.
                    Assert.DoesNotContain("TravelNode (TravelNode)", shows[7]);
                }
                // the world's clock is ahead of the machine's by the 2 x 10 s waited, however long the runs took
                double ahead = double.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(session.saveFolder, "clock-ahead")), System.Globalization.CultureInfo.InvariantCulture);
                // The range allows a hundredth of a second either way around 20 s.
                Assert.InRange(ahead, 19.99, 20.01);
            }
        }

        [Fact]
        public void ReloadingTheGameGoesBackThroughTheLoadingScreenToTheMainScreen()
        {
            using (PlayerSession session = new PlayerSession { testTool = true })
            {
                // the test tool's "重启游戏" entry: Global.ReloadGame(true) -> the loading scene -> the main screen
                session.Run("wait 5", "tap userLevelNode/testBtn", "wait 1", "tap list[34]", "wait 0.2", "show", "wait 8", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                string[] shows = session.output.Split("GRoot (GRoot)");
                // shows[1] is taken 0.2 s after the reload entry is tapped, while the loading
                // screen is up; shows[2] comes 8 s later, on the main screen.
                Assert.Contains("LoadingNode (LoadingNode)", shows[1]);
                Assert.Contains("(GameEducationWindow)", shows[2]);
                Assert.DoesNotContain("LoadingNode", shows[2]);
            }
        }
    }
}
