/*
 * Tests the weapon tab: a weapon is unlocked, equipped, upgraded and recast, and an accessory is
 * sold, equipped and upgraded. Helpers build the command lists, so each test only adds its own
 * steps after the shared opening taps. MainScreen, Gold and Iron read from the GameEducationWindow
 * block of a printout through ShownText. Some tests run once, change a table of the save with
 * SaveFile, and run again, so the next Run starts with that save. SaveFile is called between two
 * Runs, and only after a first Run.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The weapon tab: weapons (unlock, equip, upgrade, recast) and accessories (equip, upgrade, sell), from a fresh save.</summary>
    public class WeaponTests
    {
        /// <summary>
        /// A new player holds the 10 斗笠 chips that unlock it; chests and orders bring more at random. The save as it is
        /// once 5 more came: enough to unlock 斗笠 and then upgrade or recast it once.
        /// </summary>
        static void HoldFifteenChips(PlayerSession s)
        {
            // This first run leaves a save whose weaponChip table can then be read and changed.
            s.Run("wait 5");
            JsonNode chips = SaveFile.Read(s, "weaponChip");
            // 15 = the 10 the unlock takes + 5 left. The first upgrade or recast uses those 5, and
            // after that the chip window shows 0 held.
            chips["main"]["3"]["count"] = 15;
            // The whole table is written back. The next Run loads it.
            SaveFile.Write(s, "weaponChip", chips);
        }

        /// <summary>The weapon tab, then the first weapon of the list (斗笠, whose chips a new player has), unlocked.</summary>
        static string[] UnlockFirstWeapon(params string[] commands)
        {
            // The shared opening taps: the weapon tab, the first weapon, its unlock. The test's
            // own commands follow them.
            List<string> all = new List<string> { "wait 5", "tap tabBtn4", "wait 1", "tap WeaponListNode/list[0]", "wait 1", "tap unlockBtn", "wait 1" };
            all.AddRange(commands);
            return all.ToArray();
        }

        /// <summary>Opens the key chest (it always holds an accessory), takes its rewards and goes to the weapon tab.</summary>
        static string[] GetAnAccessory(params string[] commands)
        {
            // list[1] of the chest exchange is the key chest. The three `btn` taps and closeButton
            // work through its reward windows before going to the weapon tab.
            List<string> all = new List<string> { "wait 5", "tap tabBtn3", "wait 1", "tap chestBtn", "wait 1", "tap ChestExchangeNode/list[1]",
                "wait 3", "tap btn", "wait 1", "tap btn", "wait 1", "tap btn", "wait 1", "tap closeButton", "wait 1", "tap tabBtn4", "wait 1" };
            all.AddRange(commands);
            return all.ToArray();
        }

        /// <summary>
        /// Returns null when the main screen wasn't printed, and Gold and Iron then return null
        /// too.
        /// </summary>
        static string MainScreen(string printout) => ShownText.Window(printout, "GameEducationWindow");

        static string Gold(string printout) => ShownText.TextUnder(MainScreen(printout), "goldNode", "countLabel");

        static string Iron(string printout) => ShownText.TextUnder(MainScreen(printout), "ironNode", "countLabel");

        [Fact]
        public void EquippingAndUpgradingAWeaponIsShownAndKeptAfterARestart()
        {
            using (PlayerSession s = new PlayerSession())
            {
                HoldFifteenChips(s);
                // Three printouts: after the unlock, after equipping into slot 2, and after an
                // upgrade from that slot.
                s.Run(UnlockFirstWeapon("show", "tap equipBtn", "wait 1", "show", "tap slotNode2", "wait 1", "tap upgradeBtn", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                // The hero's health reads 10 before the weapon is equipped and changes once it is.
                Assert.Equal("10", ShownText.Text(MainScreen(shows[0]), "hpLabel"));
                Assert.NotEqual("10", ShownText.Text(MainScreen(shows[1]), "hpLabel"));
                Assert.Contains("slotNode2 (WeaponEquipSlotNode) [status=YES]", MainScreen(shows[1]));
                string upgrade = ShownText.Window(shows[2], "WeaponEquipUpgradeWindow");
                Assert.Equal("LV.2", ShownText.Text(upgrade, "levelLabel"));
                // The upgrade costs 100 gold: 1000 − 100 = 900.
                Assert.Equal("900", Gold(shows[2]));
                string hp = ShownText.Text(MainScreen(shows[2]), "hpLabel");
                // The hp is kept so the run after the restart can be checked against it.
                Assert.NotEqual(ShownText.Text(MainScreen(shows[1]), "hpLabel"), hp);

                // After the restart, the level, hp and gold are expected to match the first run's
                // final printout.
                s.Run("wait 5", "tap tabBtn4", "wait 1", "show");
                Assert.Equal("LV.2", ShownText.TextUnder(MainScreen(s.output), "slotNode2", "levelLabel"));
                Assert.Equal(hp, ShownText.Text(MainScreen(s.output), "hpLabel"));
                Assert.Equal("900", Gold(s.output));
            }
        }

        [Fact]
        public void AnUpgradeWithTooFewChipsIsRefusedAndShowsWhereChipsComeFrom()
        {
            using (PlayerSession s = new PlayerSession())
            {
                HoldFifteenChips(s);
                // The first upgrade uses the 5 spare chips. The second is refused and its printout
                // is taken; `btn` then opens the chip info window.
                s.Run(UnlockFirstWeapon("tap upgradeBtn", "wait 1", "tap upgradeBtn", "wait 1", "show", "tap btn", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                string notEnough = ShownText.Window(shows[0], "WeaponChipNotEnoughWindow");
                // 0 chips held against the 10 the next level needs, with the 0 in red.
                Assert.Equal("[color=#FF3300]0[/color]/10", ShownText.Text(notEnough, "countLabel"));
                Assert.Equal("LV.2", ShownText.Text(ShownText.Window(shows[0], "WeaponEquipUpgradeWindow"), "levelLabel"));
                // A refused upgrade costs nothing, so the level and gold stay as the first upgrade
                // left them.
                Assert.Equal("900", Gold(shows[0]));
                Assert.Equal("获取途径", ShownText.Text(ShownText.Window(shows[1], "WeaponChipInfoWindow"), "getLabel"));
            }
        }

        [Fact]
        public void ARecastPaysChipsAndGoldAndCanBeRolledBackForItsPrice()
        {
            using (PlayerSession s = new PlayerSession())
            {
                HoldFifteenChips(s);
                // resetBtn opens the recast window and propertyNode/resetBtn recasts. adBtn rolls
                // the recast back, and the last tap tries a second recast with no chips left.
                s.Run(UnlockFirstWeapon("tap resetBtn", "wait 1", "show", "tap propertyNode/resetBtn", "wait 1", "show", "tap adBtn", "wait 1", "show",
                    "tap propertyNode/resetBtn", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                // The rate before the recast, to compare after the rollback.
                string before = ShownText.Text(ShownText.Window(shows[0], "WeaponResetWindow"), "rateLabel");
                string result = ShownText.Window(shows[1], "WeaponResetResultWindow");
                // The recast result is random, so either title is accepted.
                Assert.Matches("^重铸(成功|失败)$", ShownText.Text(result, "titleLabel"));
                // The recast costs 200 gold: 1000 → 800.
                Assert.Equal("800", Gold(shows[1]));
                // The first countLabel of the recast window is the chip count: all 5 spare chips
                // are spent and 5 are needed.
                Assert.Equal("[color=#FF3300]0[/color]/5", ShownText.Texts(ShownText.Window(shows[1], "WeaponResetWindow"), "countLabel")[0]);

                Assert.Null(ShownText.Window(shows[2], "WeaponResetResultWindow"));
                // The rollback costs another 100 gold (800 → 700) and restores the earlier rate.
                Assert.Equal("700", Gold(shows[2]));
                Assert.Equal(before, ShownText.Text(ShownText.Window(shows[2], "WeaponResetWindow"), "rateLabel"));

                Assert.NotNull(ShownText.Window(shows[3], "WeaponChipNotEnoughWindow"));
                // The refused second recast leaves the gold at 700.
                Assert.Equal("700", Gold(shows[3]));
            }
        }

        [Fact]
        public void SellingAnAccessoryWithTheAdDoublesTheIronKeptAfterARestart()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // The first printout is taken on the sell window. Then the sale is confirmed and
                // `btn5` takes the doubled reward.
                s.Run(GetAnAccessory("tap WeaponListNode/list[0]", "wait 1", "tap sellBtn", "wait 1", "show",
                    "tap SoldACCMainNode/adapterNode/mainNode/btn", "wait 1", "tap btn5", "wait 1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                // The iron count is 0 before the sale.
                Assert.Equal("0", Iron(shows[0]));
                // The sell price is read from the cell's countLabel after dropping its first
                // character, the "X" prefix also seen in the reward window.
                int price = int.Parse(ShownText.TextUnder(ShownText.Window(shows[0], "SoldACCWindow"), "SoldCellNode", "countLabel").Substring(1));
                // The reward and the new iron total are both twice the price.
                Assert.Equal("X" + price * 2, ShownText.Text(ShownText.Window(shows[1], "GetRewardWindow"), "countLabel"));
                Assert.Equal((price * 2).ToString(), Iron(shows[1]));
                Assert.DoesNotContain("[subtitleStatus=equip]", MainScreen(shows[1]));

                s.Run("wait 5", "tap tabBtn4", "wait 1", "show");
                // The iron comes back after the restart, so the doubled amount was saved.
                Assert.Equal((price * 2).ToString(), Iron(s.output));
            }
        }

        [Fact]
        public void AnAccessoryIsEquippedIntoItsSlotAndUpgradedWithIron()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // The accessory is equipped, a printout is taken, and then an upgrade is tried
                // from slot 4 with no iron. The printout comes 0.1 s later.
                s.Run(GetAnAccessory("tap WeaponListNode/list[0]", "wait 1", "tap equipBtn", "wait 1", "show", "tap slotNode4", "wait 1",
                    "tap upgradeBtn", "wait 0.1", "show"));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = ShownText.Printouts(s.output);
                Assert.Contains("slotNode4 (WeaponEquipSlotNode) [status=YES]", MainScreen(shows[0]));
                // The iron-short notice is found under NoticeInformationNode in the whole
                // printout, not just the main screen.
                Assert.Equal("玄铁不足", ShownText.TextUnder(shows[1], "NoticeInformationNode", "titleLabel"));
                string upgrade = ShownText.Window(shows[1], "ACCUpgradeWindow");
                Assert.Equal("LV.1", ShownText.Text(upgrade, "levelLabel"));
                // countLabel reads "held/needed", so the last piece after '/' is the cost,
                // whatever markup the held part carries.
                string[] need = ShownText.Text(upgrade, "countLabel").Split('/');
                int cost = int.Parse(need[need.Length - 1]);

                // iron comes from selling accessories, chests, orders and the rank bonus: the save as it is with 1000
                JsonNode resources = SaveFile.Read(s, "resource");
                // The "4" entry is replaced whole with 1000. It is the count Iron reads back after
                // the next run.
                resources["main"]["4"] = JsonNode.Parse("{\"id\":4,\"count\":1000}");
                SaveFile.Write(s, "resource", resources);
                // the first level up always succeeds (success rate 100%)
                s.Run("wait 5", "tap tabBtn4", "wait 1", "tap slotNode4", "wait 1", "tap upgradeBtn", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Equal("LV.2", ShownText.Text(ShownText.Window(s.output, "ACCUpgradeWindow"), "levelLabel"));
                Assert.Equal("LV.2", ShownText.TextUnder(MainScreen(s.output), "slotNode4", "levelLabel"));
                // The upgrade takes exactly the cost read before: 1000 − cost.
                Assert.Equal((1000 - cost).ToString(), Iron(s.output));
            }
        }

        [Fact]
        public void TheLockedSlotTellsItIsNotOpenYet()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // slot 6 can't be opened yet, so the tap shows a tips window instead of a slot.
                s.Run("wait 5", "tap tabBtn4", "wait 1", "tap slotNode6", "wait 1", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.Equal("暂未开放", ShownText.Text(ShownText.Window(s.output, "TipsInfoWindow"), "titleLabel"));
            }
        }
    }
}
