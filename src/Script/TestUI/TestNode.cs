/*
 * Runs a debug panel that shows the action titles in `_actions` as rows of a FairyGUI virtual
 * list. Tapping a row reads that entry's "action" string and calls the parameterless method of the
 * same name through `invokeMethod`. The actions work on shared game state: they change `mainData`
 * through the `EducationNode` singleton, flip static flags, open popup windows, reload the game,
 * or run config and rank checks that only log. Setup runs in order: `ConstructFromXML` binds the
 * two children, then `ConstructFromResource` calls `awake`, which wires the list and subscribes to
 * the global NTP object. `Dispose` removes those NTP subscriptions.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using UnityEngine;
using FairyGUI;

namespace TestUI {
	public class TestNode : GComponent {
		public GGraph background;
		public TestMAdapterNode adapterNode;
		public const string URL = "ui://szy81fhdqqb0g";

		/// <summary>
		/// Read by the colour, task, rank, weapon and auto-battle actions. None of them check it
		/// for null, so it must be assigned before those rows are tapped.
		/// </summary>
		public EducationUI.EducationNode eduNode;
		/// <summary>
		/// Needed by `testAutoAttackChapter`, which closes this window through `CloseBtnEvent`
		/// after enabling auto mode.
		/// </summary>
		public TestWindow testWindow;

		/**调试按钮*/
		public static bool HideTestButton;
		//英雄无敌状态
		public	static bool HeroInvincible;
		//直接结算战斗
		public static bool EndBattleNow;
		//直接跳过战斗
		public static bool SkipBattle;
		//屏蔽战中UI
		public static bool ShieldBattleUI;
		//屏蔽战中过场动画
		public static bool ShieldBattleAni;
		/** 屏蔽战斗中内容 */
		public static bool HideEffectInBattle;
		
		/// <summary>
		/// Each entry pairs a row "title" with an "action" that must exactly match the name of a
		/// parameterless method of this class, because `DispatchTouchEvent` calls it by name. List
		/// order is row order: row index N runs `_actions[N]`. Renaming a method without editing
		/// its string leaves the row pointing at a name that no longer exists.
		/// </summary>
		List<Dictionary<string, object>> _actions = new List<Dictionary<string, object>>() {
			new Dictionary<string, object>() { { "title", "数据重置" }, { "action", "testDelData" } },
			new Dictionary<string, object>() { { "title", "测试UI" }, { "action", "testUI" } },
			new Dictionary<string, object>() { { "title", "增加秘籍" }, { "action", "testAddBook" } },
			new Dictionary<string, object>() { { "title", "纯色背景" }, { "action", "testAddColorBG" } },
			new Dictionary<string, object>() { { "title", "纯色地面" }, { "action", "testAddColorGround" } },
			new Dictionary<string, object>() { { "title", "设置背景为蓝色" }, { "action", "testColorBlue" } },
			new Dictionary<string, object>() { { "title", "设置背景为白色" }, { "action", "testColorWhite" } },
			new Dictionary<string, object>() { { "title", "隐藏测试按钮" }, { "action", "testHideTestButton" } },
			new Dictionary<string, object>() { { "title", "屏蔽过场动画模式" }, { "action", "testShieldBattleAni" } },
			new Dictionary<string, object>() { { "title", "屏蔽战中UI模式" }, { "action", "testShieldBattleUI" } },
			new Dictionary<string, object>() { { "title", "屏蔽战中效果" }, { "action", "testHideEffectInBattle" } },
			new Dictionary<string, object>() { { "title", "添加金币10000000" }, { "action", "testAddGold" } },
			new Dictionary<string, object>() { { "title", "添加金币10000" }, { "action", "testAddGold1" } },
			new Dictionary<string, object>() { { "title", "添加宝石10000000" }, { "action", "testAddGem" } },
			new Dictionary<string, object>() { { "title", "添加玄铁10000000" }, { "action", "testAddIron" } },
			new Dictionary<string, object>() { { "title", "添加荣誉值10000" }, { "action", "testAddHonor" } },
			new Dictionary<string, object>() { { "title", "添加陨铁10000" }, { "action", "testAddCoahuilite" } },
			new Dictionary<string, object>() { { "title", "添加门派贡献1000" }, { "action", "testAddContribution" } },
			new Dictionary<string, object>() { { "title", "添加宝箱钥匙500" }, { "action", "testAddKey" } },
			new Dictionary<string, object>() { { "title", "增加80点能量" }, { "action", "testEnergy" } },
			new Dictionary<string, object>() { { "title", "增加武器碎片" }, { "action", "testAddChip" } },
			new Dictionary<string, object>() { { "title", "增加80点能量.无尽关卡" }, { "action", "testAddEndlessEnergy" } },
			new Dictionary<string, object>() { { "title", "解锁所有系统" }, { "action", "testUnlockSystem" } },
			new Dictionary<string, object>() { { "title", "解锁所有章节" }, { "action", "testUnlockChapter" } },
			new Dictionary<string, object>() { { "title", "解锁章节+1" }, { "action", "testUnlockChapter1" } },
			new Dictionary<string, object>() { { "title", "内功全部满级" }, { "action", "testMartialMaxLevel" } },
			new Dictionary<string, object>() { { "title", "已解锁内功满级" }, { "action", "testUnlockMartialMaxLevel" } },
			new Dictionary<string, object>() { { "title", "完成当前门派任务" }, { "action", "testCompleteClanMission" } },
			new Dictionary<string, object>() { { "title", "重置无尽关卡能量" }, { "action", "testResetEndlessEnergy" } },
			new Dictionary<string, object>() { { "title", "自动刷章节" }, { "action", "testAutoAttackChapter" } },
			new Dictionary<string, object>() { { "title", "测试配置" }, { "action", "testRightConfig" } },
			new Dictionary<string, object>() { { "title", "强制刷新订单" }, { "action", "testRefreshOrder" } },
			new Dictionary<string, object>() { { "title", "强制刷新免费宝箱" }, { "action", "testRefreshChest" } },
			new Dictionary<string, object>() { { "title", "测试奇遇" }, { "action", "testAdventureConfig" } },
			new Dictionary<string, object>() { { "title", "重启游戏" }, { "action", "testReloadGame" } },
			new Dictionary<string, object>() { { "title", "英雄无敌" }, { "action", "testHeroInvincible" } },
			new Dictionary<string, object>() { { "title", "英雄取消无敌" }, { "action", "testHeroNotInvincible" } },
			new Dictionary<string, object>() { { "title", "刷新游历" }, { "action", "testTaskRefresh" } },
			new Dictionary<string, object>() { { "title", "测试第二章养成" }, { "action", "testStageEducation2" } },
			new Dictionary<string, object>() { { "title", "测试第三章养成" }, { "action", "testStageEducation3" } },
			new Dictionary<string, object>() { { "title", "测试第四章养成" }, { "action", "testStageEducation4" } },
			new Dictionary<string, object>() { { "title", "测试第五章养成" }, { "action", "testStageEducation5" } },
			new Dictionary<string, object>() { { "title", "测试第六章养成" }, { "action", "testStageEducation6" } },
			new Dictionary<string, object>() { { "title", "测试第七章养成" }, { "action", "testStageEducation7" } },
			new Dictionary<string, object>() { { "title", "测试第八章养成" }, { "action", "testStageEducation8" } },
			new Dictionary<string, object>() { { "title", "测试第九章养成" }, { "action", "testStageEducation9" } },
			new Dictionary<string, object>() { { "title", "测试第十章养成" }, { "action", "testStageEducation10" } },
			new Dictionary<string, object>() { { "title", "测试第十一章养成" }, { "action", "testStageEducation11" } },
			new Dictionary<string, object>() { { "title", "测试第十二章养成" }, { "action", "testStageEducation12" } },
			new Dictionary<string, object>() { { "title", "测试第十三章养成" }, { "action", "testStageEducation13" } },
			new Dictionary<string, object>() { { "title", "测试第十四章养成" }, { "action", "testStageEducation14" } },
			new Dictionary<string, object>() { { "title", "测试第十五章养成" }, { "action", "testStageEducation15" } },
			new Dictionary<string, object>() { { "title", "第二章" }, { "action", "testStageId2" } },
			new Dictionary<string, object>() { { "title", "第三章" }, { "action", "testStageId3" } },
			new Dictionary<string, object>() { { "title", "第四章" }, { "action", "testStageId4" } },
			new Dictionary<string, object>() { { "title", "第五章" }, { "action", "testStageId5" } },
			new Dictionary<string, object>() { { "title", "第六章" }, { "action", "testStageId6" } },
			new Dictionary<string, object>() { { "title", "第七章" }, { "action", "testStageId7" } },
			new Dictionary<string, object>() { { "title", "第八章" }, { "action", "testStageId8" } },
			new Dictionary<string, object>() { { "title", "第九章" }, { "action", "testStageId9" } },
			new Dictionary<string, object>() { { "title", "第十章" }, { "action", "testStageId10" } },
			new Dictionary<string, object>() { { "title", "第十一章" }, { "action", "testStageId11" } },
			new Dictionary<string, object>() { { "title", "第十二章" }, { "action", "testStageId12" } },
			new Dictionary<string, object>() { { "title", "第十三章" }, { "action", "testStageId13" } },
			new Dictionary<string, object>() { { "title", "第十四章" }, { "action", "testStageId14" } },
			new Dictionary<string, object>() { { "title", "第十五章" }, { "action", "testStageId15" } },
			new Dictionary<string, object>() { { "title", "直接结算战斗" }, { "action", "testEndBattle" } },
			new Dictionary<string, object>() { { "title", "直接跳过战斗" }, { "action", "testSkipBattle" } },
			new Dictionary<string, object>() { { "title", "OfflineRewardWindow" }, { "action", "popupOfflineRewardWindow" } },
			new Dictionary<string, object>() { { "title", "广告UI测试" }, { "action", "testUIAds" } },
			new Dictionary<string, object>() { { "title", "测试数字转化" }, { "action", "testNumberChange" } },
			new Dictionary<string, object>() { { "title", "评价提醒" }, { "action", "testPopupRateWindow" } },
			new Dictionary<string, object>() { { "title", "排行榜" }, { "action", "testPopupRankWindow" } },
			new Dictionary<string, object>() { { "title", "一键出最高加成的装备所有装备" }, { "action", "testUpgradeWeaponToMax" } },
			new Dictionary<string, object>() { { "title", "一键出史诗+满级配饰" }, { "action", "testGetAccToMax" } },
			new Dictionary<string, object>() { { "title", "排行榜用户数据上报" }, { "action", "testRankPostUploadData" } },
			new Dictionary<string, object>() { { "title", "排行榜数据拉取" }, { "action", "testRankPostRequestData" } },
			new Dictionary<string, object>() { { "title", "排行榜奖励查询" }, { "action", "testRankPostGetReward" } },
			new Dictionary<string, object>() { { "title", "排行榜奖励规则拉取" }, { "action", "testRankPostGetRules" } },
			new Dictionary<string, object>() { { "title", "NTP测试" }, { "action", "testGetNtpTime" } }
		};

		/// <summary>
		/// The cast succeeds only if the "TestUI" package's "TestNode" item is built as this class;
		/// otherwise it throws `InvalidCastException`.
		/// </summary>
		public static TestNode CreateInstance() {
			return (TestNode)UIPackage.CreateObject("TestUI", "TestNode");
		}

		/// <summary>
		/// The children are taken by position, not by name. The component layout must keep the
		/// graph at index 0 and the adapter at index 1, or these casts fail.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
			base.ConstructFromXML(xml);
			background = (GGraph)GetChildAt(0);
			adapterNode = (TestMAdapterNode)GetChildAt(1);
		}

		/// <summary>
		/// `awake` runs after the base call so that `background` and `adapterNode`, set during
		/// `ConstructFromXML`, already exist when the list is wired.
		/// </summary>
		public override void ConstructFromResource() {
			base.ConstructFromResource();
			awake();
		}

		/// <summary>
		/// The NTP handlers are removed before base disposal so the long-lived global
		/// `ntpHttpObject` stops calling into a disposed node.
		/// </summary>
		public override void Dispose() {
			onGObjectDestroy();
			base.Dispose();
		}

		void awake() {
			// The renderer is set before `SetVirtual` and before `reload` sets `numItems`, so
			// every row the virtual list creates is filled by `listItemRenderer`.
			adapterNode.list.itemRenderer = listItemRenderer;
			adapterNode.list.SetVirtual();
			reload();
			
			// These subscriptions live until `Dispose`. Both handlers feed the timing loop that
			// `testGetNtpTime` starts.
			Global.Instance.ntpHttpObject.requestSuccEvent += NtpHttpObject_RequestSuccEvent;
			Global.Instance.ntpHttpObject.requestFailEvent += NtpHttpObject_RequestFailEvent;
		}

		void onGObjectDestroy() {
			Global.Instance.ntpHttpObject.requestSuccEvent -= NtpHttpObject_RequestSuccEvent;
			Global.Instance.ntpHttpObject.requestFailEvent -= NtpHttpObject_RequestFailEvent;
		}

		void reload() {
			adapterNode.versionLabel.text = string.Format("Application version {0}", Application.version);
			// Setting `numItems` makes the virtual list create and render as many rows as there
			// are action entries. Adding an entry to `_actions` is enough to get a new row.
			adapterNode.list.numItems = _actions.Count;
		}

		void listItemRenderer(int index, GObject obj) {
			// With a virtual list this runs again whenever a cell is reused for another row, so
			// `index` is the data index and not a child position.
			Dictionary<string, object> action = ListConvert.objectValue<Dictionary<string, object>>(_actions, index);

			(obj as TestCellNode).title = DictionaryConvert.stringValue<string, object>(action, "title");
			(obj as TestCellNode).onClick.Add(DispatchTouchEvent);
		}

		void DispatchTouchEvent(EventContext context) {
			GButton button = context.sender as GButton;
			// `GetChildIndex` gives the position among the cells that currently exist, and
			// `ChildIndexToItemIndex` maps that to the data index. For example, if scrolling has
			// made the first cell show item 10, the cell at child index 2 maps to item 12.
			int index = adapterNode.list.ChildIndexToItemIndex(adapterNode.list.GetChildIndex(button));
			string action = DictionaryConvert.stringValue<string, object>(_actions[index], "action");

			// Dispatch is by string name, so the method must exist on this class with no
			// parameters.
			this.invokeMethod(action);
		}

		void testAddColorBG() {
			eduNode.battleNode.stageNode.colorBg.visible = true;
		}

		void testAddColorGround() {
			// The ground node is hidden and its own colour background is made visible. Both steps
			// are needed for the ground to show as a plain colour.
			eduNode.battleNode.stageNode.groundNode.visible = false;
			eduNode.battleNode.stageNode.groundNode.colorBg.visible = true;
		}

		void testColorBlue() {
			// The same RGB value goes to both the stage background and the ground background so
			// they match. `testColorWhite` sets both to white again.
			eduNode.battleNode.stageNode.colorBg.color = new Color(0.1764706f, 0.60784316f, 0.972549f);
			eduNode.battleNode.stageNode.groundNode.colorBg.color = new Color(0.1764706f, 0.60784316f, 0.972549f);
		}

		void testColorWhite() {
			eduNode.battleNode.stageNode.colorBg.color = Color.white;
			eduNode.battleNode.stageNode.groundNode.colorBg.color = Color.white;
		}

		//==========================================
		void testAddGold() {
			// The amounts are doubles: 1e7 is 10,000,000 and 1e4 is 10,000.
			EducationUI.EducationNode.Instance.mainData.addGold(1e7);
		}

		void testAddGold1() {
			EducationUI.EducationNode.Instance.mainData.addGold(1e4);
		}

        void testAddGem() {
			EducationUI.EducationNode.Instance.mainData.addGem(1e7);
        }

		void testEnergy()
		{
			EducationUI.EducationNode.Instance.mainData.addEnergy(80);
		}

        void testAddIron() {
			EducationUI.EducationNode.Instance.mainData.addIron(1e6);
        }

		void testAddHonor() {
			EducationUI.EducationNode.Instance.mainData.addHonor(1e4);
		}

		void testAddContribution() {
			EducationUI.EducationNode.Instance.mainData.addContribution(10000);
		}

		void testAddKey() {
			// Both key kinds are raised by the same amount of 500.
			EducationUI.EducationNode.Instance.mainData.addKey1(500);
			EducationUI.EducationNode.Instance.mainData.addKey2(500);
		}

		void testAddCoahuilite() {
			EducationUI.EducationNode.Instance.mainData.addCoahuilite(10000);
		}

		void testUnlockSystem() {
			// The value 99 is passed both as a level and as a chapter id, so each unlock condition
			// that depends on either one is checked against that value.
			DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(99);
			DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByChapterId(99);
		}

		void testUnlockChapter() {
			// As in the other actions that rewrite saved progress, `lateUpdate(0)` runs on the
			// changed data before `testReloadGame` rebuilds the game from it.
			EducationUI.EducationNode.Instance.mainData.testUnlockChapter();
			EducationUI.EducationNode.Instance.mainData.lateUpdate(0);

			testReloadGame();
		}

		void testUnlockChapter1() {
			EducationUI.EducationNode.Instance.mainData.testUnlockChapter1();
			EducationUI.EducationNode.Instance.mainData.lateUpdate(0);

			testReloadGame();
		}

		void testAddChip() {
			// Grants 1000 of each chip that has a config entry. One call is made per configured
			// chip id.
			foreach (KeyValuePair<int, WeaponChipConfig> kv in DataHandler<WeaponChipDataHandler>.Instance.configRoot.weaponChipConfigs) {
				EducationUI.EducationNode.Instance.mainData.addWeaponChip(kv.Value.id, 1000);
			}
		}

		void testMartialMaxLevel() {
			foreach (MartialData data in EducationUI.EducationNode.Instance.mainData.martialDataRoot.martialDataList) {
                EducationUI.EducationNode.Instance.mainData.testUpgradeMaritalToMax(data);
			}
		}

		void testUnlockMartialMaxLevel() {
			foreach (MartialData data in EducationUI.EducationNode.Instance.mainData.martialDataRoot.martialDataList) {
				// The comparison is strict. With current chapter id 5, martials that unlock in
				// chapters 1–4 are maxed, while those that unlock in chapter 5 or later are left
				// alone.
				if (data.config.unlockChapterId < EducationUI.EducationNode.Instance.mainData.chapterDataRoot.chapterId) {
					EducationUI.EducationNode.Instance.mainData.testUpgradeMaritalToMax(data);
				}
			}
		}

		void testRefreshOrder() {
			EducationUI.EducationNode.Instance.mainData.testRefreshOrder();
		}

		void testAdventureConfig() {
			var window = new TestAdventureWindow();
			PopupManager.Instance.ShowWindow(window);
		}

		void testRefreshChest() {
			EducationUI.EducationNode.Instance.mainData.testRefreshChest();
		}

		void testHeroInvincible() {
			// The flag makes repeated taps add at most one to `invincibleCount`. Because it is a
			// counter, this action and `testHeroNotInvincible` must pair one increment with one
			// decrement and leave other sources' counts untouched.
			if (HeroInvincible) {
				return;
			}

			EducationUI.EducationNode.Instance.hero.invincibleCount++;
			HeroInvincible = true;
		}

		void testHeroNotInvincible() {
			if (!HeroInvincible) {
				return;
			}

			EducationUI.EducationNode.Instance.hero.invincibleCount--;
			HeroInvincible = false;
		}

		void testTaskRefresh() {
			// Raises the refresh event once for each task category value held in `taskDataRoot`.
			foreach (var item in eduNode.mainData.taskDataRoot.categoryDatas) {
				eduNode.mainData.taskRefreshEvent(item.Value);
			}
		}

		void testStageEducation2() {
			testUnlockChapterEducation(2);
		}

		void testStageEducation3() {
			testUnlockChapterEducation(3);
		}

		void testStageEducation4() {
			testUnlockChapterEducation(4);
		}

		void testStageEducation5() {
			testUnlockChapterEducation(5);
		}

		void testStageEducation6() {
			testUnlockChapterEducation(6);
		}

		void testStageEducation7() {
			testUnlockChapterEducation(7);
		}

		void testStageEducation8() {
			testUnlockChapterEducation(8);
		}

		void testStageEducation9() {
			testUnlockChapterEducation(9);
		}

		void testStageEducation10() {
			testUnlockChapterEducation(10);
		}

		void testStageEducation11() {
			testUnlockChapterEducation(11);
		}

		void testStageEducation12() {
			testUnlockChapterEducation(12);
		}

		void testStageEducation13() {
			testUnlockChapterEducation(13);
		}

		void testStageEducation14() {
			testUnlockChapterEducation(14);
		}

		void testStageEducation15() {
			testUnlockChapterEducation(15);
		}
		
		/// <summary>
		/// Sets up the state of a chapter from scratch. It sets the chapter, resets martials and
		/// removes all weapons, then gives back only the weapons from the reward of the config one
		/// before `chapterId`. For example, `chapterId` 3 reads the reward of chapter config 2.
		/// `chapterConfig` is used without a null check, so `chapterId - 1` must be a configured
		/// chapter.
		/// </summary>
		void testUnlockChapterEducation(int chapterId){
			EducationUI.EducationNode.Instance.mainData.testUnlockChapter(chapterId);
			EducationUI.EducationNode.Instance.mainData.testResetMarital();
			EducationUI.EducationNode.Instance.mainData.testRemoveAllWeapon();

			ChapterConfig chapterConfig = DataHandler<ChapterDataHandler>.Instance.configRoot.getChapterConfig(chapterId - 1);
			// A `rewardId` of 0 or less means no reward, and weapon setup is skipped.
			if(chapterConfig.rewardId > 0){
				List<ObjectKeyCount> rewardList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(chapterConfig.rewardId);
				foreach(var objectKeyCount in rewardList){
					ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objectKeyCount.Key);
					
					// Only reward objects of type "weaponChip" are acted on. Each one unlocks the
					// weapon with the object's `Fid` and selects it; rewards of any other type are
					// ignored.
					if(objectConfig.Type == "weaponChip"){
						WeaponInstanceData weaponInstanceData = EducationUI.EducationNode.Instance.mainData.unlockWeapon(objectConfig.Fid, true);
                        EducationUI.EducationNode.Instance.mainData.selectWeapon(weaponInstanceData);
					}
				}
			}

			// Runs the update on the rebuilt state before the reload, in the same order as the
			// other chapter actions.
			EducationUI.EducationNode.Instance.mainData.lateUpdate(0);

			testReloadGame();
		}

		/// <summary>
		/// Starts the battle for the given number, here 2, with `false` as the first argument. It
		/// then hides all popup windows, this panel included, so the battle is in view.
		/// </summary>
		void testStageId2() {EducationUI.EducationNode.Instance.battleFromCreate(false, 2);PopupManager.Instance.HideAllWindow();}

		void testStageId3() {EducationUI.EducationNode.Instance.battleFromCreate(false, 3);PopupManager.Instance.HideAllWindow();}

		void testStageId4() {EducationUI.EducationNode.Instance.battleFromCreate(false, 4);PopupManager.Instance.HideAllWindow();}

		void testStageId5() {EducationUI.EducationNode.Instance.battleFromCreate(false, 5);PopupManager.Instance.HideAllWindow();}

		void testStageId6() {EducationUI.EducationNode.Instance.battleFromCreate(false, 6);PopupManager.Instance.HideAllWindow();}

		void testStageId7() {EducationUI.EducationNode.Instance.battleFromCreate(false, 7);PopupManager.Instance.HideAllWindow();}

		void testStageId8() {EducationUI.EducationNode.Instance.battleFromCreate(false, 8);PopupManager.Instance.HideAllWindow();}

		void testStageId9() {EducationUI.EducationNode.Instance.battleFromCreate(false, 9);PopupManager.Instance.HideAllWindow();}

		void testStageId10() {EducationUI.EducationNode.Instance.battleFromCreate(false, 10);PopupManager.Instance.HideAllWindow();}

		void testStageId11() {EducationUI.EducationNode.Instance.battleFromCreate(false, 11);PopupManager.Instance.HideAllWindow();}

		void testStageId12() {EducationUI.EducationNode.Instance.battleFromCreate(false, 12);PopupManager.Instance.HideAllWindow();}

		void testStageId13() {EducationUI.EducationNode.Instance.battleFromCreate(false, 13);PopupManager.Instance.HideAllWindow();}
		
		void testStageId14() {EducationUI.EducationNode.Instance.battleFromCreate(false, 14);PopupManager.Instance.HideAllWindow();}
		
		void testStageId15() {EducationUI.EducationNode.Instance.battleFromCreate(false, 15);PopupManager.Instance.HideAllWindow();}
		
		void IAPValidatingHandler(GameHTTP.HTTPRequest request, GameHTTP.HTTPMessage response) {
			
		}


		void triggerWarning() { TapticEngine.TriggerWarning(); }

		void triggerError() { TapticEngine.TriggerError(); }

		void triggerSuccess() { TapticEngine.TriggerSuccess(); }

		void triggerLight() { TapticEngine.TriggerLight(); }

		void triggerMedium() { TapticEngine.TriggerMedium(); }

		void triggerHeavy() { TapticEngine.TriggerHeavy(); }

		void triggerSelectionChange() { TapticEngine.TriggerSelectionChange(); }

		/// <summary>
		/// The order matters: game data is reloaded first, then the settings cache is cleared, and
		/// only then is the loading scene reloaded so the game starts again from that state.
		/// </summary>
		void testReloadGame() {
			ConfigHandler<ModuleManager>.Instance.ReloadGameData();
            SingletonData<SettingManager>.Instance.CleanCacheData();
			PopupManager.Instance.ReloadLoadingScene();
		}

		void testNumberChange() {
			// The inputs sit on both sides of each power-of-ten boundary, from 1,000 up to 13
			// digits, followed by two very long digit strings. Each result of `toMPString` is
			// logged next to its input for checking by eye.
			List<string> list =
				new List<string>() {
					"1000",
					"9999",
					"10000",
					"99999",
					"100000",
					"999999",
					"1000000",
					"9999999",
					"10000000",
					"99999999",
					"100000000",
					"999999999",
					"1000000000",
					"9999999999",
					"10000000000",
					"99999999999",
					"100000000000",
					"999999999999",
					"1000000000000",
					"9999999999999",
					"12345678901234567890123456890",
					"1234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890"
				};
			foreach (string str in list) {
				Debug.Log(string.Format("number {0}=>{1}", str, ObjectConvert.toMPString(str)));
			}
		}

		void popupOfflineRewardWindow() {
			PopupManager.Instance.ShowWindow<OfflineRewardWindow>();
		}

		void testPopupRateWindow() {
			var window = new RateWindow();
			PopupManager.Instance.ShowWindow(window);
		}

        void testUIAds()
        {
			// Placeholder arguments are passed and the result callback does nothing, so this only
			// checks that the ad flow opens.
			EducationUI.EducationNode.Instance.playRewardedVideoAd("test", "test", (v)=>{});
        }
		//================config test

		void testRightConfig() {
			// Both checks only write to the log. They change no game data.
			testStageAdventureConfig();
			testChapterConfig();
		}

		void testChapterConfig() {
			// chapterconfig test
			Dictionary<int, ChapterConfig> chapterConfigs = EducationUI.EducationNode.Instance.mainData.chapterConfigRoot.chapterConfigs;

			double total = 0;
			foreach (var key in chapterConfigs) {
				var chapCon = key.Value;
				ChapterUIData data = new ChapterUIData(15, 0, 0);
				data.reloadData(chapCon.id, 0, false, 10);

				data.reloadStageByCreate();
				// Each `checkChapterOver` call returns the next stage. The stage that sets
				// `isOver` is still counted and logged before the loop breaks, so the loop depends
				// on `isOver` eventually becoming true.
				while (true) {
					StageData aData = data.checkChapterOver();
					var number = aData.stageConfig.getTotalEnemyAttackCount();
					total += number;
					Debug.LogFormat("stage {0} totalEnemyCount {1}", aData.stageConfig.id, number);
					if (data.isOver) {
						break;
					}
				}
			}

			// The total is reset so that the endless chapter, run the same way in the block below,
			// is counted on its own.
			total = 0;
			var endlessChapCon = EducationUI.EducationNode.Instance.mainData.endlessConfigRoot.chapterConfig;
			{
				ChapterUIData data = new ChapterUIData(15, 0, 0);
				data.reloadData(endlessChapCon.id, 0, false, 10);

				data.reloadStageByCreate();
				while (true) {
					StageData aData = data.checkChapterOver();
					var number = aData.stageConfig.getTotalEnemyAttackCount();
					total += number;
					Debug.LogFormat("endlessStage {0} totalEnemyCount {1}", aData.stageConfig.id, number);
					if (data.isOver) {
						break;
					}
				}
			}
		}

		void testStageAdventureConfig() {
			// Each pool is checked in two passes. First, every id in `Sequence` must match the
			// `Id` of some adventure in the same pool, found by linear search. Second, every
			// adventure must have at least one dialogue, and its dialogue tree is then checked.
			foreach (var pair in DataHandler<StageAdventureDataHandler>.Instance.configRoot.Config) {
				Debug.Log("check StageAdventure pool id: " + pair.Value.Id);
				foreach (var key in pair.Value.Sequence) {
					bool find = false;
					foreach (var adventure in pair.Value.Adventure) {
						if (adventure.Id == key) {
							find = true;
							break;
						}
					}

					if (!find) {
						Debug.LogError("can't find sequence adventure id: " + key + " in pool: " + pair.Value.Id);
					}
				}

				foreach (var adventure in pair.Value.Adventure) {
					Debug.Log("check StageAdventure id: " + adventure.Id);
					// An adventure with no dialogues is logged and skipped, since there is nothing
					// to pass to `checkDialogueList`.
					if (adventure.DialogueList.Count == 0) {
						Debug.LogErrorFormat("stageAdventure no dialogue error: {0}", adventure.Id);
						continue;
					}

					checkDialogueList(adventure.DialogueList);
				}
			}

			Debug.Log("check StageAdventure finish");
		}

		/// <summary>
		/// Walks the dialogue tree depth-first: nested dialogues are checked before the current
		/// one's rewards. Each reward is sent to a checker by its `rewardType` string, and reward
		/// types not listed here are not checked.
		/// </summary>
		void checkDialogueList(Google.Protobuf.Collections.RepeatedField<StageAdventureDialogueConfig> dialogueList) {
			foreach (var dialogue in dialogueList) {
				checkDialogueList(dialogue.DialogueList);

				foreach (var award in dialogue.rewardList) {
					if (award.rewardType == "book") {
						checkVaildBookId(award.bookId);
					} else if (award.rewardType == "weapon") {
						checkVaildWeaponId(award.weaponId, award.weaponLevel);
					} else if (award.rewardType == "buff") {
						checkVaildBuffId(award.buffId);
					} else if (award.rewardType == "rewardId") {
						checkVaildRewardId(award.rewardId);
					} else if (award.rewardType == "resourceGold") {
						checkVaildGoldReward(award.reward);
					} else if (award.rewardType == "weaponChip") {
						checkVaildWeaponChipReward(award.reward, award.ids);
					}
				}
			}
		}

		void checkVaildBookId(int bookId) {
			BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(bookId);
			if (bookConfig == null) {
				Debug.LogError("can't find bookId: " + bookId);
			}
		}

		void checkVaildWeaponId(int weaponId, int weaponLevel) {
			WeaponConfig weaponConfig = DataHandler<WeaponDataHandler>.Instance.configRoot.getWeaponConfig(weaponId);
			if (weaponConfig == null) {
				Debug.LogError("can't find weaponId: " + weaponId);
				return;
			}

			// The upgrade values must contain an "effect" key holding a
			// `WeaponUpgradeValueConfig`. A missing key throws from the indexer, and another type
			// fails the cast.
			WeaponUpgradeValueConfig valueConfig = (WeaponUpgradeValueConfig)weaponConfig.upgrade.values["effect"];
			// A level above the configured maximum is logged. A level equal to `maxLevel` passes.
			if (valueConfig.maxLevel < weaponLevel) {
				Debug.LogError("can't find weaponId: " + weaponId + " weaponLevel: " + weaponLevel);
			}
		}

		void checkVaildBuffId(int buffId) {
			BuffConfig buffConfig = DataHandler<BuffDataHandler>.Instance.configRoot.getBuffConfig(buffId);
			if (buffConfig == null) {
				Debug.LogError("can't find buffId: " + buffId);
				return;
			}
		}

		void checkVaildRewardId(int rewardId) {
			RewardConfig rewardConfig = null;

			// `TryGetValue` avoids the exception a direct index would throw for a missing id.
			if (ConfigHandler<RewardDataHandler>.Instance.GetRewardConfigs().TryGetValue(rewardId, out rewardConfig) == false) {
				Debug.LogError("can't find rewardId: " + rewardId);
				return;
			}
		}

		void checkVaildGoldReward(List<StageAdventureWeightConfig> reward) {
			// An empty list is logged once, and the loop below then does nothing.
			if (reward.Count == 0) {
				Debug.LogError("can't find reward");
			}

			foreach (var item in reward) {
				// `count` is a double, so it is compared against `Double.Epsilon` rather than 0.
				// `weight` is compared to zero exactly.
				if (Math.Abs(item.count) < Double.Epsilon || item.weight == 0) {
					Debug.LogError("count or weight is zero");
				}
			}
		}

		void checkVaildWeaponChipReward(List<StageAdventureWeightConfig> reward, List<int> ids) {
			if (reward.Count == 0) {
				Debug.LogError("can't find reward");
			}

			foreach (var item in reward) {
				if (Math.Abs(item.count) < Double.Epsilon || item.weight == 0) {
					Debug.LogError("count or weight is zero");
				}
			}

			// The chip ids are checked separately from the weighted entries. Each id must resolve
			// to a weapon chip config.
			foreach (var id in ids) {
				if (DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipConfig(id) == null) {
					Debug.LogError("can't find weaponChipId: " + id);
				}
			}
		}

		void testCompleteClanMission() {
			// Clears the mission time of every mission in the array.
			foreach (MissionData missionData in EducationUI.EducationNode.Instance.mainData.missionDataRoot.missionDataArray) {
				missionData.clearMissionTime();
			}
		}

		void testAddEndlessEnergy() {
			EducationUI.EducationNode.Instance.mainData.addEndlessEnergyCount(80);
		}

		void testResetEndlessEnergy() {
			EducationUI.EducationNode.Instance.mainData.resetEndlessEnergyCount();
		}

		void testAutoAttackChapter() {
			// Auto mode is switched on first, then the test button is hidden and this window is
			// closed so the auto run plays without the panel.
			this.eduNode.auto = true;
			testHideTestButton();
			testWindow.CloseBtnEvent();
		}

		void testHideTestButton() {
			// Alpha 0 makes the main test button invisible without removing or disabling it.
			EducationUI.EducationNode.Instance.testBtn.alpha = 0;

			GameEducationWindow gameEducationWindow = PopupManager.Instance.GetWindow("GameEducationMainNode") as GameEducationWindow;
			// If the main education window is not open, the method returns early, before
			// `HideTestButton` is set.
			if (gameEducationWindow == null)
				return;

			(gameEducationWindow.mainNode.adapterNode.mainNode.userLevelNode as EducationUI.UserLevelNode).testBtn.visible = false;

			HideTestButton = true;
		}

		void testPopupRankWindow() {
			RankGetRewardWindow window = new RankGetRewardWindow();
			PopupManager.Instance.ShowWindow(window);
		}

		void testRankPostUploadData() {
			int r_level = IntConvert.toCCRandomIndex(100);
			int r_levelTime = IntConvert.toCCRandomIndex(300);

			Debug.Log("testRankPostUploadData.level:" + r_level + ", levelTime:" + r_levelTime);

			// The first argument is 80% of the random level, truncated to an int. For example,
			// `r_level` 50 gives 40.
			EducationUI.EducationNode.Instance.mainData.rankUploadData((int)(r_level * 0.8), r_level, r_levelTime);
		}

		void testRankPostRequestData() {
			// Removing before adding means repeated taps leave exactly one subscription, so each
			// response is analysed only once.
			eduNode.mainData.requestDataObject.requestSuccEvent -= RequestDataObject_RequestSuccEvent;
			eduNode.mainData.requestDataObject.requestSuccEvent += RequestDataObject_RequestSuccEvent;
			EducationUI.EducationNode.Instance.mainData.requestDataObject.request();
		}

		/// <summary>
		/// One 10-wide bucket of seconds-per-level values, running from `min` to `max`, with the
		/// number of entries that fall in it.
		/// </summary>
		public class TestRankObject {
			public int min;
			public int max;
			public int count;
		}

		void RequestDataObject_RequestSuccEvent(HttpObject<RankRequestDataResultObject> obj) {
			float minValue = float.MaxValue;
			float maxValue = 0;

			RankRequestDataObject rankData = (RankRequestDataObject)obj;
			List<float> allvalue = new List<float>();

			for (int i = 0; i < rankData.resultObj.list.Count; i++) {
				RankRequestResultPeopleObject data = rankData.resultObj.list[i];

				int level = data.level;
				int levelTime = data.levelTime;
				bool error = false;
				// The else-if chain is evaluated top to bottom. Level 250 with 1000 s is caught by
				// the first test. Level 250 with 2000 s fails the first test (2000 ≥ 1800) and is
				// caught by the second (2000 < 3600). Level 30 with 200 s passes the first three
				// tests and is caught by the last.
				if (level > 100 && levelTime < 30 * 60) {
					error = true;
				} else if (level > 200 && levelTime < 60 * 60) {
					error = true;
				} else if (level > 400 && levelTime < 120 * 60) {
					error = true;
				} else if (level > 20 && levelTime < 5 * 60) {
					error = true;
				}

				if (error) {
					Debug.LogError(data.userId);
					Debug.LogError("levelTime / level:" + levelTime / (float)level);
				}

				// The ratio is seconds per level, computed in float. The same value feeds the min,
				// the max and the bucket list.
				minValue = Mathf.Min(levelTime / (float)level, minValue);
				maxValue = Mathf.Max(levelTime / (float)level, maxValue);
				allvalue.Add(levelTime / (float)level);
			}

			Debug.Log("minValue:" + minValue);
			Debug.Log("maxValue:" + maxValue);

			allvalue.Sort(delegate (float a, float b) {
				return a.CompareTo(b);
			});
			//打印出区间
			List<TestRankObject> countList = new List<TestRankObject>();
			for (var i = 0; i < allvalue.Count; i++) {
				var item = allvalue[i];
				// The bucket is the ratio floored to a multiple of 10. For example, 37.5 gives 3 ×
				// 10 = 30 and an upper bound of 40. Because `allvalue` is sorted, buckets are
				// created, and later logged, in ascending order.
				int index = (int)(Mathf.FloorToInt(item / 10)) * 10;
				int indexmax = (int)(Mathf.FloorToInt(item / 10) + 1) * 10;
				TestRankObject rankItem = countList.Find((c)=>{
					return c.min == index && c.max == indexmax;
				});
				// The first value in a range creates its bucket, and later values in the same
				// range only add to its count.
				if (rankItem == null) {
					rankItem = new TestRankObject();
					rankItem.min = index;
					rankItem.max = indexmax;
					countList.Add(rankItem);
				}
				rankItem.count += 1;
			}
			foreach (var item in countList) {
				Debug.Log(string.Format("{0}-{1},count:{2}",item.min,item.max,item.count));
			}
		}

		void testRankPostGetReward() {
			EducationUI.EducationNode.Instance.mainData.getRewardObject.request();
		}

		void testRankPostGetRules() {
			EducationUI.EducationNode.Instance.mainData.getRuleObject.request();
		}

		void testDelData(){
            // The database is dropped before quitting, so the next launch starts without saved
            // data.
            ModuleManager.Instance.DropDB();
            Application.Quit();
		}

		void testEndBattle() {
			// These flags toggle on each tap, while the shield actions below only set theirs to
			// true.
			EndBattleNow = !EndBattleNow;
		}

		void testSkipBattle() {
			SkipBattle = !SkipBattle;
		}

		void testUI() {
			PopupManager.Instance.ShowWindow<TestUIWindow>();
		}

		void testUpgradeWeaponToMax() {
			EducationUI.EducationNode.Instance.mainData.testRemoveAllWeapon();
			foreach (var data in eduNode.mainData.weaponDatas) {
				WeaponInstanceData weaponData = EducationUI.EducationNode.Instance.mainData.unlockWeapon(data.Value.id, true);
				EducationUI.EducationNode.Instance.mainData.selectWeapon(weaponData);
				weaponData.upgradeData.testUpgradeToMax();
			}

			EducationUI.EducationNode.Instance.mainData.lateUpdate(0);
			testReloadGame();
		}

		void testGetAccToMax() {
			// Asks `mainData` for accessory instances for the three values 6, 7 and 8.
			eduNode.mainData.testGetAccInstanceData(6);
			eduNode.mainData.testGetAccInstanceData(7);
			eduNode.mainData.testGetAccInstanceData(8);
		}

		void testShieldBattleUI() {
			// This sets the flag rather than toggling it. It also hides the test button so it
			// stays out of the shielded battle view.
			ShieldBattleUI = true;
			testHideTestButton();
		}

		void testHideEffectInBattle() {
			HideEffectInBattle = !HideEffectInBattle;
		}

		void testShieldBattleAni() {
			ShieldBattleAni = true;
			testHideTestButton();
		}

		void testOpenCheat() {
			if (DataHandler<CheatDataHandler>.Instance.canCheackCheat) {
				// The notice text is chosen from the value before it is flipped below.
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByString("关闭防作弊", false);
			} else {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByString("开启防作弊", false);
			}
			DataHandler<CheatDataHandler>.Instance.canCheackCheat = !DataHandler<CheatDataHandler>.Instance.canCheackCheat;
		}

		void testAddBook() {
			PopupManager.Instance.ShowWindow<TestBookWindow>();
		}
		/// <summary>
		/// Shared by `testGetNtpTime` and the NTP handlers: the start time of the request in flight
		/// and the round-trip times collected so far.
		/// </summary>
		float _startTime;
		List<float> _times;
		void testGetNtpTime(){
			_times = new List<float>();
			_startTime = Time.realtimeSinceStartup;
			// Starts the loop. Each response handler records one sample and sends the next request
			// itself.
			Global.Instance.ntpHttpObject.request();
		}

		/// <summary>
		/// Both success and failure count as a sample, because the success handler forwards here.
		/// Each response adds the time since the last request; fewer than 100 samples sends another
		/// request. At 100 samples it logs each time, then the count, total, average (total / 100),
		/// min and max.
		/// </summary>
		void NtpHttpObject_RequestFailEvent(HttpObject<NTPResultObject> obj) {
			_times.Add(Time.realtimeSinceStartup - _startTime);
			if (_times.Count < 100) {
				_startTime = Time.realtimeSinceStartup;
				Global.Instance.ntpHttpObject.request();
			} else {
				float totalTime = 0;
				float minTime = float.MaxValue, maxTime = float.MinValue;
				foreach (float time in _times) {
					Debug.LogError("time:" + time);
					totalTime += time;
					minTime = Mathf.Min(minTime, time);
					maxTime = Mathf.Max(maxTime, time);
				}

				Debug.LogError("count:" + _times.Count + ", total:" + totalTime + ", average:" + totalTime / _times.Count + ", min:" + minTime + ", max:" + maxTime);
			}
		}

		/// <summary>
		/// Success and failure are timed the same way, so samples count every response whatever its
		/// outcome.
		/// </summary>
		void NtpHttpObject_RequestSuccEvent(HttpObject<NTPResultObject> obj) {
			NtpHttpObject_RequestFailEvent(obj);
		}
	}
}
