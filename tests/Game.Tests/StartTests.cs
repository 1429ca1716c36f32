using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootsIntoTheMainScreenAndSwitchesTabs()
        {
            using (PlayerSession session = new PlayerSession())
            {
                session.Run("wait 5", "tap tabBtn4", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("(GameEducationWindow)", session.output);
                Assert.Equal("weapon", session.Page("mainNode", "tab"));
                session.Run("wait 1", "tap tabBtn3", "wait 1", "show");
                Assert.Equal("chapter", session.Page("mainNode", "tab"));
            }
        }
    }
}
