using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The anti-cheat checks: resources no play could have given (checked every two minutes) and a clock
    /// turned back after energy or chests refilled (checked every second) open CheatWindow.</summary>
    public class CheatTests
    {
        /// <summary>Edits one table of the save as a user with the key would: decrypts it, changes it, encrypts it back.</summary>
        static void EditSave(PlayerSession s, string table, System.Action<JsonNode> edit)
        {
            JsonNode data = SaveFile.Read(s, table);
            edit(data);
            SaveFile.Write(s, table, data);
        }

        static string CheatWindow(string output)
        {
            // LastIndexOf takes the latest CheatWindow in the output. The result is null when
            // there is none, so Assert.Null can test its absence.
            int at = output.LastIndexOf("(CheatWindow)");
            return at < 0 ? null : output.Substring(at);
        }

        [Fact]
        public void GoldNoPlayCouldGive_BansTheUserAtTheNextCheck_AndStillAfterARestart()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5");
                // 1e12 gold shows as 1T in the window.
                EditSave(s, "resource", data => data["main"]["1"]["count"] = 1e12);
                // At 5 s after the edit no window is up yet, because the check runs every two
                // minutes. After 120 s more it has run.
                s.Run("wait 5", "show", "wait 120", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string[] shows = s.output.Split("GRoot (GRoot)");
                Assert.DoesNotContain("(CheatWindow)", shows[1]);
                string window = CheatWindow(shows[2]);
                Assert.NotNull(window);
                Assert.Contains("\"小黑屋\"", window);
                Assert.Contains("金币:1T", window);

                // This Run is the restart: the window comes back with no new edit, so the ban
                // outlasts a launch.
                s.Run("wait 3", "show");
                Assert.Contains("\"小黑屋\"", CheatWindow(s.output) ?? "");
            }
        }

        [Fact]
        public void EnergyRefilledAheadOfTheRealClock_ThenARestart_PutsTheUserToTheWallUntilThatTimeComesAgain()
        {
            using (PlayerSession s = new PlayerSession())
            {
                s.Run("wait 5");
                // Zero energy with a refresh time of 0 makes the refill fall inside the 9000 s
                // wait.
                EditSave(s, "energy", data => data["energy"] = new JsonObject { ["currentCount"] = 0, ["refreshTargetTime"] = 0 });
                // the energy refills 9000 s ahead; then the clock is turned back (the player's world clock, kept in the
                // save folder, is set back to the machine's) and the game restarts
                s.Run("wait 9000", "show");
                Assert.Null(CheatWindow(s.output));
                System.IO.File.Delete(System.IO.Path.Combine(s.saveFolder, "clock-ahead"));
                // Right after the restart the window stands. After 9600 s, past the 9000 s the
                // clock had been ahead, it is gone.
                s.Run("wait 3", "show", "wait 9600", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string[] shows = s.output.Split("GRoot (GRoot)");
                string window = CheatWindow(shows[1]);
                Assert.NotNull(window);
                Assert.Contains("\"面壁思过\"", window);
                Assert.Contains("timeLabel (GRichTextField) \"剩余时间:", window);
                Assert.Null(CheatWindow(shows[2]));
            }
        }
    }
}
