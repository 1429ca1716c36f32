/*
 * Each test plays a new user's path through a PlayerSession as tap, wait and show commands, then
 * cuts the output into printouts and checks the guide layer in each one: the NPC dialogue shown,
 * the pointing gesture node present, or the layer gone. Later guides are only reached by going
 * through earlier ones, so the shared step arrays are joined in order with Then and run before a
 * test's own steps. Printouts are indexed in the order of the "show" commands. Some tests change
 * the chapter and guide saves through SaveFile between runs to start from a later point.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial guide as a new user meets it: dialogues advance on a touch of the guide layer, a
    /// pointing step ends when the user uses the button it points at (which does what it does), and a finished
    /// guide does not come back.</summary>
    public class GuideTests
    {
        /// <summary>A fresh save's first guides: travel (Guide10), then learning a martial art (Guide11).</summary>
        static readonly string[] TravelAndMartialGuides =
        {
            "wait 5", "tap touchGuideNode", "wait 1", "tap tabBtn1", "wait 2", "tap goBtn", "wait 2", "tap touchGuideNode", "wait 2",
            "tap tabBtn2", "wait 2", "tap TablentCellNode/upgradeNode/upgradeBtn", "wait 2", "tap touchGuideNode", "wait 2",
        };

        /// <summary>Into chapter 1's battle: the weapon choice's guide (Guide8) and the first enemy's (Guide4).</summary>
        static readonly string[] FirstBattle =
        {
            "tap tabBtn3", "wait 1", "tap ChapterCellNode/goBtn", "wait 3", "tap startBtn", "wait 5",
        };

        /// <summary>The first battle's guides (Guide8, Guide4) handled, then a lost battle and Guide1 to its end.</summary>
        static readonly string[] LoseTheFirstBattle =
        {
            "tap touchGuideNode", "wait 2", "tap WeaponMainNode/adapterNode/mainNode/list[0]", "wait 2", "tap getBtn", "wait 10",
            "tap touchGuideNode", "wait 2", "tap rightPunchBtn", "wait 150",
        };

        /// <summary>
        /// This continues from LoseTheFirstBattle. It closes the results guide, goes back to the
        /// talent tab and learns through TablentLearnNode's upgrade button, touching the guide
        /// layer after each guided step.
        /// </summary>
        static readonly string[] TalentGuide =
        {
            "tap touchGuideNode", "wait 2", "tap backBtn", "wait 2", "tap tabBtn2", "wait 2", "tap touchGuideNode", "wait 2",
            "tap TablentLearnNode/upgradeNode/upgradeBtn", "wait 2", "tap touchGuideNode", "wait 2",
        };

        /// <summary>n taps of a punch button, 0.4 s apart.</summary>
        static string[] Punch(string side, int times)
        {
            // Each tap is paired with its own wait, so Punch("left", 2) gives four entries: tap,
            // wait 0.4, tap, wait 0.4.
            List<string> taps = new List<string>();
            for (int i = 0; i < times; i++) taps.AddRange(new[] { "tap " + side + "PunchBtn", "wait 0.4" });
            return taps.ToArray();
        }

        /// <summary>Chapter 1 fought to a win: left foes first, then the right ones, a book between the stages.</summary>
        static string[] WinTheFirstBattle()
        {
            // Taps per stage: left 30, then left 45 and right 30, then left 28 and right 55, so
            // 188 punches in all. The interleaved arrays choose a book and handle the buttons
            // shown between stages.
            return Then(new[] { "tap touchGuideNode", "wait 2", "tap WeaponMainNode/adapterNode/mainNode/list[0]", "wait 2", "tap getBtn",
                    "wait 5", "tap touchGuideNode", "wait 1", "tap rightPunchBtn", "wait 1" },
                Punch("left", 30), new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 1" },
                Punch("left", 45), Punch("right", 30),
                new[] { "wait 2", "tap SelectBookCellNode", "wait 2", "tap getBtn", "wait 2", "tap adBtn", "wait 2", "tap btn3", "wait 2" },
                Punch("left", 28), Punch("right", 55), new[] { "wait 3" });
        }

        /// <summary>
        /// The parts are flattened in argument order, so Then(a, b) runs every step of a before any
        /// step of b.
        /// </summary>
        static string[] Then(params string[][] parts)
        {
            List<string> all = new List<string>();
            foreach (string[] part in parts) all.AddRange(part);
            return all.ToArray();
        }

        static List<string> Printouts(string output)
        {
            List<string> printouts = new List<string>();
            // The split uses a lookahead at each line start, so every piece keeps its "GRoot
            // (GRoot)" header. For example, "log\nGRoot (GRoot)\n…\nGRoot (GRoot)\n…" splits into
            // "log\n" and two printouts. The StartsWith filter drops the text before the first
            // printout.
            foreach (string part in Regex.Split(output, "^(?=GRoot \\(GRoot\\))", RegexOptions.Multiline))
                if (part.StartsWith("GRoot (GRoot)")) printouts.Add(part);
            return printouts;
        }

        /// <summary>The guide layer's part of a printout (null: not shown).</summary>
        static string GuideLayer(string printout)
        {
            // The layer's line must sit at the root's two-space indent. Group 1 gathers the
            // following lines indented by at least three spaces (its children) and stops at the
            // first shallower line. A layer with no children yields an empty string, not null.
            Match m = Regex.Match(printout, "^  GuideNodeLayer \\(GuideNodeLayer\\)\\n((?:   .*\\n)*)", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The NPC's dialogue on the guide layer (null: none shown).</summary>
        static string Dialogue(string printout)
        {
            // A missing layer becomes an empty string here, so the match fails and null is
            // returned. The greedy group runs to the last quote on the label's line.
            Match m = Regex.Match(GuideLayer(printout) ?? "", "npcLabel \\(GRichTextField\\) \"(.*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>
        /// True only when the gesture node is printed inside the guide layer's own block. A gesture
        /// elsewhere in the tree does not count.
        /// </summary>
        static bool Pointing(string printout) => (GuideLayer(printout) ?? "").Contains("gesturesNode (GesturesMainNode)");

        [Fact]
        public void TravelGuideStartsOnAFreshMainScreen_EndsThroughTheTouchesItAsksFor_AndStaysDoneAfterARestart()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // Four shows: on the main screen before any touch, after the first touch, after
                // the mission's go button, and after the closing touch.
                s.Run("wait 5", "show", "tap touchGuideNode", "wait 1", "show", "tap tabBtn1", "wait 2", "tap goBtn", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                // Indexes follow the order of the "show" commands in the Run call above.
                List<string> shows = Printouts(s.output);
                string first = Dialogue(shows[0]);
                Assert.NotNull(first);
                Assert.Contains("(GameEducationWindow)", shows[0]);
                Assert.True(Pointing(shows[1]));                              // at the travel tab
                Assert.Contains("MissionCellNode (MissionCellNode) [status=doing]", shows[2]);   // the tap started the mission
                string last = Dialogue(shows[2]);
                Assert.NotNull(last);
                // The final touch must change or remove the dialogue that was shown after the
                // mission started.
                Assert.NotEqual(last, Dialogue(shows[3]));

                // The next checks rely on s.output holding only this Run's printout, so neither
                // guide text may reappear once the guide is done.
                s.Run("wait 5", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                Assert.DoesNotContain(first, s.output);
                Assert.DoesNotContain(last, s.output);
            }
        }

        [Fact]
        public void MartialGuideFollowsTheTravelGuideWhenAMartialArtCanBeLearnt_AndItsTouchLearnsIt()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // The travel guide's steps come first; the shows start where the talent tab is
                // pointed at.
                s.Run("wait 5", "tap touchGuideNode", "wait 1", "tap tabBtn1", "wait 2", "tap goBtn", "wait 2", "tap touchGuideNode", "wait 2",
                    "show", "tap tabBtn2", "wait 2", "show", "tap TablentCellNode/upgradeNode/upgradeBtn", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.True(Pointing(shows[0]));                              // at the talent tab
                // The talent cell's status goes from unlock to normal across the guided tap, which
                // shows that the pointed button really learnt the art.
                Assert.Contains("TablentCellNode (TablentCellNode) [status=unlock]", shows[1]);
                Assert.True(Pointing(shows[1]));                              // at the learn button
                Assert.Contains("TablentCellNode (TablentCellNode) [status=normal]", shows[2]);
                Assert.NotNull(Dialogue(shows[2]));
                // After the last touch the guide layer is gone from the tree, not just empty.
                Assert.Null(GuideLayer(shows[3]));
            }
        }

        [Fact]
        public void ChestGuideStartsOnTheNextMainScreenWhenTheShopIsOpen_ItsButtonOpensTheChests()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // Both earlier guides must be finished before the chest guide can start on the
                // next main screen.
                s.Run(TravelAndMartialGuides);
                s.Run("wait 5", "show", "tap touchGuideNode", "wait 2", "tap chestBtn", "wait 2", "show", "tap touchGuideNode", "wait 3",
                    "tap touchGuideNode", "wait 2", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.Contains("(ChestWindow)", shows[1]);
                Assert.NotNull(Dialogue(shows[1]));
                Assert.Null(GuideLayer(shows[2]));
            }
        }

        [Fact]
        public void FirstBattle_WeaponChoiceGuide_ThenFirstEnemyGuidePausesTheBattleUntilTheRightPunch()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // Shows: weapon window with dialogue, pointing at a weapon, the enemy's guide page
                // after 10 s, pointing at the right punch, and after the punch.
                s.Run(Then(TravelAndMartialGuides, FirstBattle, new[] { "show", "tap touchGuideNode", "wait 2", "show",
                    "tap WeaponMainNode/adapterNode/mainNode/list[0]", "wait 2", "tap getBtn", "wait 10", "show",
                    "tap touchGuideNode", "wait 2", "show", "tap rightPunchBtn", "wait 2", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(WeaponWindow)", shows[0]);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));                              // at a weapon to choose
                // The battle prints its guide page state. It stays on guide until the right punch,
                // and the wait of 10 s does not move it on.
                Assert.Contains("[guidePage=guide]", shows[2]);               // the enemy came near: the guide's text
                Assert.Contains("dialogLabel (GTextField) \"", shows[2]);
                Assert.True(Pointing(shows[3]));                              // at the right punch
                // The punch both resumes the battle page and removes the guide layer.
                Assert.Contains("[guidePage=normal]", shows[4]);
                Assert.Null(GuideLayer(shows[4]));
            }
        }

        [Fact]
        public void LostBattleGuideLeadsToTheTalentUpgrade_ThenTheChapterGuideOnTheNextMainScreen()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // After the lost battle: results with dialogue, pointing at the upgrade on the
                // talent tab, after the upgrade, and after the last touch.
                s.Run(Then(TravelAndMartialGuides, FirstBattle, LoseTheFirstBattle, new[] {
                    "show", "tap touchGuideNode", "wait 2", "tap backBtn", "wait 2", "tap tabBtn2",
                    "wait 2", "tap touchGuideNode", "wait 2", "show", "tap TablentLearnNode/upgradeNode/upgradeBtn", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(GameResultsWindow)", shows[0]);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));                              // at the talent's upgrade
                // Only the prefix of the level label is matched, so the test fixes the level
                // change from 1 to 2 and not the maximum that follows the slash.
                Assert.Contains("levelLabel (GTextField) \"等级.1/", shows[1]);
                Assert.Contains("levelLabel (GTextField) \"等级.2/", shows[2]);
                Assert.Null(GuideLayer(shows[3]));

                s.Run("wait 5", "show", "tap touchGuideNode", "wait 2", "show", "tap tabBtn3", "wait 2", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                shows = Printouts(s.output);
                // This NotNull guards the use at the end of the test, where a null dialogue could
                // not be searched for.
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));                              // at the chapter tab
                Assert.DoesNotContain(Dialogue(shows[0]), shows[2]);
            }
        }

        [Fact]
        public void ChapterWonGuidePointsAtTheNextChapter_ThenTheEndlessGuideOnTheNextMainScreen()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // WinTheFirstBattle runs chapter 1 to a win; unlockBtn is tapped before chapter
                // 2's go button is pointed at.
                s.Run(Then(TravelAndMartialGuides, FirstBattle, WinTheFirstBattle(), new[] { "show", "tap touchGuideNode", "wait 2",
                    "tap unlockBtn", "wait 2", "show", "tap ChapterNode/list[2]/goBtn", "wait 3", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(GameResultsWindow)", shows[0]);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));                              // at chapter 2's go button
                Assert.Contains("ChapterCellNode (ChapterCellNode) [page=current]", shows[1]);
                // Chapter 2 starting without the education window shows that the tapped go button
                // took effect and the guide did not just close.
                Assert.DoesNotContain("(GameEducationWindow)", shows[2]);     // the tap went into chapter 2
                Assert.Null(GuideLayer(shows[2]));

                s.Run("wait 5", "show", "tap touchGuideNode", "wait 2", "show", "tap touchGuideNode", "wait 2", "show");
                Assert.DoesNotContain("[exception]", s.errors);
                shows = Printouts(s.output);
                Assert.NotNull(Dialogue(shows[0]));
                // The endless mode's cell is current on this main screen, which is the condition
                // the endless guide starts on.
                Assert.Contains("ChapterOtherCellNode (ChapterOtherCellNode) [page=current]", shows[0]);   // endless open
                Assert.True(Pointing(shows[1]));                              // at the endless mode's go button
                Assert.DoesNotContain(Dialogue(shows[0]), shows[2]);
            }
        }

        [Fact]
        public void WeaponGuideAtTheResultsWhenAWeaponCanBeUnlocked_LeadsThroughUnlockingAndEquippingIt()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // This must be set before Run so the test button appears on userLevelNode.
                s.testTool = true;   // its 增加武器碎片 entry gives the chips of every weapon
                // The test menu's list entry is used and closed before the battle. The chapter is
                // then replayed, and the wait of 165 s passes before the results show.
                s.Run(Then(TravelAndMartialGuides, FirstBattle, LoseTheFirstBattle, TalentGuide, new[] { "tap userLevelNode/testBtn",
                    "wait 1", "tap TestNode/adapterNode/list[20]", "wait 1", "tap TestNode/adapterNode/closeButton", "wait 2",
                    "tap touchGuideNode", "wait 2", "tap tabBtn3", "wait 2", "tap ChapterCellNode/goBtn", "wait 3", "tap startBtn", "wait 5",
                    "tap adBtn", "wait 165", "show", "tap touchGuideNode", "wait 2", "tap backBtn", "wait 2", "tap tabBtn4", "wait 2", "show",
                    "tap WeaponListNode/list[0]", "wait 2", "tap unlockBtn", "wait 2", "show", "tap equipBtn", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "tap tabBtn3", "wait 2", "tap touchGuideNode", "wait 2", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(GameResultsWindow)", shows[0]);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));                              // at the weapon that can be unlocked
                // Before the guided unlock, no weapon slot is printed as equipped.
                Assert.DoesNotContain("(WeaponEquipSlotNode) [status=YES]", shows[1]);
                Assert.Contains("(WeaponEquipUpgradeWindow)", shows[2]);
                Assert.True(Pointing(shows[2]));                              // unlocked: at its equip button
                // The equip tap, guided from the upgrade window, sets the slot's status to YES.
                Assert.Contains("(WeaponEquipSlotNode) [status=YES]", shows[3]);     // equipped
                Assert.Null(GuideLayer(shows[4]));
            }
        }

        /// <summary>Chapter 3 from the chapter tab, lost: the pre-battle picks taken, then the hero stands until he falls.</summary>
        static readonly string[] LoseChapterThree =
        {
            "tap ChapterNode/list[3]/goBtn", "wait 3", "tap startBtn", "wait 5", "tap adBtn", "wait 2", "tap getBtn", "wait 1", "tap getBtn",
            "wait 2", "tap adBtn", "wait 60",
        };

        [Fact]
        public void LosingChapterThreeAgain_BringsTheWeaponGuideAtTheThirdLoss_AndTheTryAgainGuideAtTheFourth()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // a save come to chapter 3 (chapter 2 passed) whose other guides are done; its 10 chips of weapon 3 can unlock it
                s.Run("wait 3");
                // Read, edit, write: only chapterId changes and the rest of the chapter save is
                // kept.
                JsonNode chapter = SaveFile.Read(s, "chapter");
                chapter["chapterId"] = 3;
                SaveFile.Write(s, "chapter", chapter);
                JsonNode guides = SaveFile.Read(s, "guide");
                // Every guide entry except 13 and 16 is marked complete, so those two are the only
                // ones left to start.
                foreach (KeyValuePair<string, JsonNode> guide in guides.AsObject())
                    if (guide.Key != "13" && guide.Key != "16") guide.Value["complete"] = true;
                SaveFile.Write(s, "guide", guides);

                // Thirteen shows in order: two losses without a guide (0, 1), the third loss's
                // weapon guide (2–7), then the fourth loss's try-again guide (8–12). The fourth
                // attempt is started from the chapter tab that the third guide leaves open.
                s.Run(Then(new[] { "wait 3" }, LoseChapterThree, new[] { "show", "tap backBtn", "wait 3" }, LoseChapterThree,
                    new[] { "show", "tap backBtn", "wait 3" }, LoseChapterThree, new[] { "show", "tap touchGuideNode", "wait 2", "show",
                    "tap backBtn", "wait 2", "show", "tap tabBtn4", "wait 2", "show", "tap touchGuideNode", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "show", "tap tabBtn3", "wait 2" }, LoseChapterThree, new[] { "show",
                    "tap touchGuideNode", "wait 2", "show", "tap backBtn", "wait 2", "show", "tap touchGuideNode", "wait 2", "show",
                    "tap touchGuideNode", "wait 2", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                // the first two losses: no guide
                Assert.Contains("(GameResultsWindow)", shows[0]);
                // Losses one and two must show no guide, which pins guide 13 to the third loss.
                Assert.Null(GuideLayer(shows[0]));
                Assert.Null(GuideLayer(shows[1]));
                // the third: the weapon guide (13), from the results' back button to the weapon tab and the weapon to unlock
                Assert.Contains("(GameResultsWindow)", shows[2]);
                Assert.Contains("武器", Dialogue(shows[2]));
                Assert.True(Pointing(shows[3]));                              // at the back button
                Assert.True(Pointing(shows[4]));                              // at the weapon tab
                // The guided back button has left the results window before the weapon tab is
                // pointed at.
                Assert.DoesNotContain("(GameResultsWindow)", shows[4]);
                Assert.NotNull(Dialogue(shows[5]));
                Assert.True(Pointing(shows[6]));                              // at the weapon that can be unlocked
                Assert.Null(GuideLayer(shows[7]));
                // the fourth: the try-again guide (16), from the back button to the chapter tab
                Assert.Contains("(GameResultsWindow)", shows[8]);
                string again = Dialogue(shows[8]);
                Assert.NotNull(again);
                // A different dialogue from the third loss's shows that guide 16, and not guide 13
                // again, was started.
                Assert.NotEqual(Dialogue(shows[2]), again);
                Assert.True(Pointing(shows[9]));                              // at the back button
                Assert.DoesNotContain("(GameResultsWindow)", shows[10]);
                Assert.NotNull(Dialogue(shows[10]));
                Assert.True(Pointing(shows[11]));                             // at a chapter's go button
                // Both guides end with the layer removed.
                Assert.Null(GuideLayer(shows[12]));
            }
        }

        [Fact]
        public void RankGuideOnTheFirstRankBoard_EndsWhenTheRewardsAreOpened()
        {
            using (PlayerSession s = new PlayerSession())
            {
                // The rank guide appears on the first open of the rank board, after the two first
                // guides.
                s.Run(Then(TravelAndMartialGuides, new[] { "tap rankBtn", "wait 3", "show", "tap touchGuideNode", "wait 2", "show",
                    "tap RankMainNode/adapterNode/mainNode/infoBtn", "wait 2", "show" }));
                Assert.DoesNotContain("[exception]", s.errors);
                List<string> shows = Printouts(s.output);
                Assert.Contains("(RankWindow)", shows[0]);
                Assert.NotNull(Dialogue(shows[0]));
                Assert.True(Pointing(shows[1]));
                Assert.Contains("(RankRewardInfoWindow)", shows[2]);
                // Opening the rewards info window both shows that window and ends the guide.
                Assert.Null(GuideLayer(shows[2]));
            }
        }
    }
}
