/*
 * Checks, against a GameServer run by the test, that a mail added before the player starts is
 * fetched on the first start, that its attachments land in the save, and that a second start does
 * not add them again.
 */
using System.Collections.Generic;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>Mail from the server: fetched when the main screen starts, its attachments claimed once.</summary>
    public class MailTests
    {
        [Fact]
        public void AMailsAttachmentsAreClaimedOnce()
        {
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                server.AddMail(null, "补偿", "服务器维护补偿", new[] { new KeyValuePair<string, int>("iron", 30), new KeyValuePair<string, int>("key1", 2) });
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    session.Run("wait 3", "show");
                    Assert.DoesNotContain("[exception]", session.errors);
                    Assert.Equal(30, (double)SaveFile.Read(session, "resource")["main"]["4"]["count"]);
                    // Item 8 is expected at 1 + 2: the one already held plus the mail's 2.
                    Assert.Equal(1 + 2, (double)SaveFile.Read(session, "resource")["main"]["8"]["count"]);

                    // the next start fetches nothing new: the attachments are not added again
                    session.Run("wait 3", "show");
                    Assert.Equal(30, (double)SaveFile.Read(session, "resource")["main"]["4"]["count"]);
                    Assert.Equal(1 + 2, (double)SaveFile.Read(session, "resource")["main"]["8"]["count"]);
                }
            }
            finally
            {
                // The server is stopped in finally, so a failed assert does not leave it running.
                server.Stop();
            }
        }
    }
}
