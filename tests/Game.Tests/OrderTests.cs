using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The order tab: chips and goods sold to the order pools (OrderRewardWindow → OrderDoubleWindow).</summary>
    public class OrderTests
    {
        /// <summary>
        /// The sell button of OrderRewardWindow's main node.
        /// </summary>
        const string Sell = "tap OrderRewardMainNode/adapterNode/mainNode/btn";

        /// <summary>
        /// Takes the text from the last occurrence onward, so the newest printout wins. If the text
        /// is absent, -1 makes Substring throw.
        /// </summary>
        static string After(string output, string text) => output.Substring(output.LastIndexOf(text));

        /// <summary>The printout of a sell node: 达哥's OrderSellNode or 达叔's OrderOtherSellNode.</summary>
        static string Node(string show, string node)
        {
            string part = After(show, node + " (");
            // The two nodes print differently: OrderSellNode ends where OrderListNode begins,
            // OrderOtherSellNode at bottomTabNode.
            return part.Substring(0, part.IndexOf(node == "OrderSellNode" ? "OrderListNode (" : "bottomTabNode"));
        }

        static MatchCollection Cells(string show, string node) =>
            Regex.Matches(Node(show, node), "^( *)OrderProductCellNode \\(OrderProductCellNode\\).*(\\n\\1 +.*)*", RegexOptions.Multiline);

        /// <summary>How many 斗笠碎片 达哥 offers to buy: all those held.</summary>
        static int Held(string show) => int.Parse(Regex.Match(Node(show, "OrderSellNode"), "\"X(\\d+)\"\\n.*\"斗笠碎片\"").Groups[1].Value);

        [Fact]
        public void ChipOrderSoldWithTheAdDouble()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // 达叔's chip order (pool 2): 斗笠碎片 for gold; the ad doubles it (x2 for the first 3 ads)
                s.Run("wait 5", "tap tabBtn5", "wait 1", "show", "tap OrderOtherSellNode/list[0]", "wait 1", "show", Sell, "wait 1", "show",
                      "tap btn5", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // shows[0] is what came before the first show. shows[1] to shows[4] are the four
                // printouts in order.
                string[] shows = s.output.Split("GRoot (GRoot)");
                // Group 1 is the chips the order asks for, and group 2 the gold it pays after the
                // 获得 label.
                Match order = Regex.Match(After(shows[2], "(OrderRewardWindow)"), "countLabel \\(GTextField\\) \"(\\d+)\"\\n.*\"斗笠碎片\"[\\s\\S]*bottomLabel \\(GTextField\\) \"获得\"\\n.*\\n.*countLabel \\(GTextField\\) \"(\\d+)\"");
                int chips = int.Parse(order.Groups[1].Value), price = int.Parse(order.Groups[2].Value);
                Assert.Contains("btn5 (GButton) \"2倍领取\"", shows[3]);
                Assert.Contains("countLabel (GTextField) \"X" + (price * 2) + "\"", After(shows[4], "(GetRewardWindow)"));
                Assert.Contains("[status=soldOut]", Cells(shows[4], "OrderOtherSellNode")[0].Value);
                // Selling takes exactly the order's chips from those held.
                Assert.Equal(Held(shows[1]) - chips, Held(shows[4]));
            }
        }

        [Fact]
        public void OrderWithoutTheChipsIsRefused()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // 达哥 asks 3 铁剑碎片, none held
                s.Run("wait 5", "tap tabBtn5", "wait 1", "tap OrderSellNode/list[0]", "wait 1", Sell, "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("OrderRewardCellNode (OrderRewardCellNode) [page=weaponChip] [enough=0]", s.output);
                Assert.Contains("(OrderRewardWindow)", s.output);
                Assert.DoesNotContain("(OrderDoubleWindow)", s.output);
                Assert.Contains("[status=normal]", Cells(s.output, "OrderSellNode")[0].Value);
            }
        }

        [Fact]
        public void SoldOrderIsKeptAndRefreshedAfterItsTime()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // sold without the ad: sold out, and a new order 600 s later (order 3's refresh time)
                s.Run("wait 5", "tap tabBtn5", "wait 1", "tap OrderOtherSellNode/list[0]", "wait 1", Sell, "wait 1", "tap btn4", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Contains("[status=soldOut]", Cells(s.output, "OrderOtherSellNode")[0].Value);
                int held = Held(s.output);

                // A new process on the same save. The 620 s wait passes the 600 s refresh, and
                // leaving for tab 3 and back redraws the orders.
                s.Run("wait 3", "tap tabBtn5", "wait 1", "show", "wait 620", "tap tabBtn3", "wait 1", "tap tabBtn5", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string[] shows = s.output.Split("GRoot (GRoot)");
                // kept after a restart: still sold out, the chips still gone
                Assert.Contains("[status=soldOut]", Cells(shows[1], "OrderOtherSellNode")[0].Value);
                Assert.Equal(held, Held(shows[1]));
                Assert.Contains("[status=normal]", Cells(shows[2], "OrderOtherSellNode")[0].Value);
            }
        }

        [Fact]
        public void GoodsOrderComesBackWithItsPoolsRefresh()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // 10 贡献 for gold (pool 3, no ad double): gone once bought, a new one when the pool refreshes (3600 s)
                s.Run("wait 5", "tap tabBtn5", "wait 1", "tap OrderOtherSellNode/list[1]", "wait 1", Sell, "wait 1", "show",
                      "tap btn4", "wait 1", "show", "wait 3600", "tap tabBtn3", "wait 1", "tap tabBtn5", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                string[] shows = s.output.Split("GRoot (GRoot)");
                // In this pool the double window offers only the plain reward.
                Assert.Contains("mainNode (OrderDoubleRewardNode) [status=reward]", shows[1]);
                Assert.Contains("\"贡献\"", Node(shows[1], "OrderOtherSellNode"));
                Assert.DoesNotContain("\"贡献\"", Node(shows[2], "OrderOtherSellNode"));
                // The bought cell is gone, leaving one fewer.
                Assert.Equal(Cells(shows[1], "OrderOtherSellNode").Count - 1, Cells(shows[2], "OrderOtherSellNode").Count);
                // After the pool's 3600 s refresh, the count is back to the original.
                Assert.Equal(Cells(shows[1], "OrderOtherSellNode").Count, Cells(shows[3], "OrderOtherSellNode").Count);
                // the day and week pools (抓娃娃) count down to their refresh
                Assert.DoesNotContain("timeLabel (GTextField) \"0秒\"", shows[3]);
            }
        }
    }
}
