/*
 * Checks the rank board against a GameServer run by the test. Results are posted straight to its
 * report endpoint, then the player opens its windows, and the printouts and the save are checked.
 * Season rewards are set up by reporting with the server's clock a week back. One test claims
 * while the player points at an unreachable address, then checks that the claim is sent at the
 * next start once the server is back.
 */
using System;
using System.Net.Http;
using System.Text;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rank board: the main screen's rank button opens RankWindow (the board, the player's own row, the
    /// countdown) and RankRewardInfoWindow (the rules); the season reward comes through RankGetRewardWindow.
    /// </summary>
    public class RankTests
    {
        /// <summary>A player's result on the server, as the game reports it (leaderboard/report).</summary>
        static void Report(GameServer server, string userId, string userName, int level, int levelTime)
        {
            // The body carries the player's id under baseInfo and one data entry whose level and
            // level_time are what the board ranks on.
            string body = "{\"baseInfo\":{\"userid\":\"" + userId + "\"},\"data\":[{\"user_avatar_id\":1,\"user_name\":\"" + userName + "\",\"level_start\":1,\"level\":"
                + level + ",\"level_time\":" + levelTime + ",\"reg_time\":0}]}";
            // Result blocks until the post finishes, and EnsureSuccessStatusCode throws on a
            // failed status, failing the test.
            using (HttpClient client = new HttpClient())
                client.PostAsync(server.url + "/api/leaderboard/report", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        /// <summary>A started game whose player's 12 stages are on last week's board: rules.json gives 50 iron and a silver key for 10-19.</summary>
        static void LastWeeksResult(GameServer server, PlayerSession session)
        {
            // A first start writes the save, whose userId the report must use to count as this
            // player.
            session.Run("wait 2");
            string userId = (string)SaveFile.Read(session, "userBase")["userId"];
            // With the clock a week back, the report lands on last week's board; the clock is then
            // put back to now.
            server.clock = () => DateTimeOffset.UtcNow.AddDays(-7);
            Report(server, userId, "练武奇才", 12, 300);
            server.clock = () => DateTimeOffset.UtcNow;
        }

        [Fact]
        public void TheBoardListsOtherPlayersAndThePlayersPlace()
        {
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    session.Run("wait 2");
                    string userId = (string)SaveFile.Read(session, "userBase")["userId"];
                    // The three results give 20 stages, then 12 in 300 s, then 12 in 400 s, so the
                    // player is second by the shorter time.
                    Report(server, "other-player-1", "独孤求败", 20, 500);
                    Report(server, userId, "练武奇才", 12, 300);
                    Report(server, "other-player-2", "令狐冲", 12, 400);

                    session.Run("wait 3", "tap rankBtn", "wait 2", "show");
                    Assert.DoesNotContain("[exception]", session.errors);
                    Assert.Contains("(RankWindow)", session.output);
                    // the board: most stages first, then the shorter time; the player's own row (second) below it
                    string board = session.output.Substring(session.output.IndexOf("(RankWindow)"));
                    int first = board.IndexOf("nameLabel (GTextField) \"独孤求败\"");
                    int second = board.IndexOf("nameLabel (GTextField) \"练武奇才\"");
                    int third = board.IndexOf("nameLabel (GTextField) \"令狐冲\"");
                    int own = board.IndexOf("mySelfNode (RankMySelfNode)");
                    // IndexOf gives -1 when a name is missing, so requiring 0 < first, with each
                    // later index greater, checks that all four are present and in this order.
                    Assert.True(0 < first && first < second && second < third && third < own);
                    // The medal shown two lines into the player's own row is its place, 2.
                    Assert.Matches("mySelfNode \\(RankMySelfNode\\)\\n.*\\n.*medalNode \\(RankMedalCellNode\\) \"2\"", board);
                    // levelLabel shows the top player's 20 stages.
                    Assert.Contains("levelLabel (GTextField) \"20关\"", board);
                    // the countdown to the week's end (Monday 00:00 UTC)
                    Assert.Matches("timeLabel \\(GTextField\\) \"[1-9]\\d*(天|时|分|秒)", board);
                }
            }
            finally
            {
                // The server is stopped in finally, so a failed assert leaves no server running.
                server.Stop();
            }
        }

        [Fact]
        public void TheRulesWindowShowsTheServersRules()
        {
            using (PlayerSession session = new PlayerSession())
            {
                // infoBtn on RankWindow opens the rules window.
                session.Run("wait 3", "tap rankBtn", "wait 1", "tap infoBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("(RankRewardInfoWindow)", session.output);
                // the server's rules.json: 1-9, 10-19, 20 and over
                Assert.Contains("title (GTextField) \"20关以上:\"", session.output);
                Assert.Contains("title (GTextField) \"10-19关:\"", session.output);
                Assert.Contains("title (GTextField) \"1-9关:\"", session.output);
                Assert.Contains("descLabel (GRichTextField) \"英雄榜每周结算一次", session.output);
            }
        }

        [Fact]
        public void ASeasonRewardIsClaimedOnce()
        {
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    LastWeeksResult(server, session);

                    // The reward window shows at this start; tapping its button claims the reward.
                    session.Run("wait 3", "show", "tap mainNode/btn", "wait 1");
                    Assert.DoesNotContain("[exception]", session.errors);
                    Assert.Contains("(RankGetRewardWindow)", session.output);
                    // Alone on last week's board, the player is first, with the 12 stages
                    // reported.
                    Assert.Contains("rankLabel (GTextField) \"第1名\"", session.output);
                    Assert.Contains("stageLabel (GTextField) \"12关\"", session.output);
                    Assert.Equal(50, (double)SaveFile.Read(session, "resource")["main"]["4"]["count"]);
                    // Item 8 counts 1 + 1: the one held before plus the reward's key.
                    Assert.Equal(1 + 1, (double)SaveFile.Read(session, "resource")["main"]["8"]["count"]);

                    // A later start shows no reward window and the iron stays at 50, so the reward
                    // is claimed once.
                    session.Run("wait 3", "show");
                    Assert.DoesNotContain("(RankGetRewardWindow)", session.output);
                    Assert.Equal(50, (double)SaveFile.Read(session, "resource")["main"]["4"]["count"]);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ASeasonRewardClaimedWhileTheServerIsDown_IsAcknowledgedAtTheNextStart()
        {
            GameServer server = new GameServer(0);
            server.Start();
            try
            {
                using (PlayerSession session = new PlayerSession { server = server.url })
                {
                    LastWeeksResult(server, session);
                    session.Run("wait 3");
                    // claimed (the test tools' 排行榜 opens the reward window) while the server is unreachable
                    session.server = "http://127.0.0.1:9";
                    session.testTool = true;
                    session.Run("wait 3", "tap userLevelNode/testBtn", "wait 1", "tap TestNode/adapterNode/list[72]", "wait 1", "tap mainNode/btn", "wait 1");
                    // The reward is added to the save even though the server cannot be reached.
                    Assert.Equal(50, (double)SaveFile.Read(session, "resource")["main"]["4"]["count"]);
                    // needUpload set in the save marks the claim as not yet sent.
                    Assert.True((bool)SaveFile.Read(session, "rank")["rank"]["getReward"]["needUpload"]);

                    session.server = server.url;
                    session.testTool = false;
                    // Back on the server with the tools off, this start sends the pending claim
                    // and clears needUpload.
                    session.Run("wait 3");
                    Assert.DoesNotContain("[exception]", session.errors);
                    Assert.False((bool)SaveFile.Read(session, "rank")["rank"]["getReward"]["needUpload"]);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void WithoutTheServerTheNetworkErrorShows()
        {
            using (PlayerSession session = new PlayerSession { server = "http://127.0.0.1:9" })
            {
                // Both printouts land in output, so each Contains below may match either one: the
                // first is taken with RankWindow open, the second after it is closed and 40 s have
                // passed.
                session.Run("wait 3", "tap rankBtn", "wait 1", "show", "tap closeButton", "wait 40", "show");
                Assert.DoesNotContain("[exception]", session.errors);
                Assert.Contains("mySelfNode (RankMySelfNode)", session.output);
                // With no board from the server, the player's own row still appears, with the
                // title checked here.
                Assert.Contains("title (GTextField) \"未上榜\"", session.output);
                // no time from the server: the main screen's timers say so, then the code's network window asks to retry
                Assert.Contains("\"系统时间错误，无法正常计时\"", session.output);
                Assert.Contains("(NetworkWindow)", session.output);
                Assert.Contains("contentLabel (GRichTextField) \"是否要再次请求网络？\"", session.output);
            }
        }
    }
}
