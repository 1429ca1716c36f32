/*
 * A FairyGUI component that holds five pages in one list, switched by the bottom tab buttons.
 * ConstructFromXML binds controllers and children by index, then ConstructFromResource calls
 * Awake, which hooks the list's provider and renderer and every button's click. Reload must come
 * next: it stores the data that the page renderer and the locked-tab handler read, refreshes the
 * header widgets, creates the pages and opens the chapter page. selectTab keeps the tab
 * controller, the bottom page controller, the five buttons and the list scroll in step, then
 * renders the chosen page again.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace GameEducationUI
{
	public class GameEducationNode : GComponent
	{
		//pageList 里各页的序号，与底部的 tabBtn1 ~ tabBtn5 一一对应
		public const int TravelTabIndex = 0;
		public const int TalentTabIndex = 1;
		public const int ChapterTabIndex = 2;
		public const int WeaponTabIndex = 3;
		public const int OrderTabIndex = 4;
		/// <summary>
		/// TabCount must match the index constants above, because Reload uses it as
		/// pageList.numItems and pageItemProvider sends any index above 3 to the order page.
		/// </summary>
		public const int TabCount = 5;

		public EducationUI.EducationNode educationNode { get; private set; }
		public EducationData educationData { get; private set; }

		public int tabIndex { get; private set; }

		public Controller tab;
		public GList pageList;
		public BottomTabNode bottomTabNode;
		public EduTabButton tabBtn1;
		public EduTabButton tabBtn2;
		public EduTabButton tabBtn3;
		public EduTabButton tabBtn4;
		public EduTabButton tabBtn5;
		public EducationUI.UserLevelNode userLevelNode;
		public RankBtn rankBtn;
		public OfflineBtn offlineBtn;
		public TaskBtn taskBtn;
		public const string URL = "ui://8z69s5wttwnd0";

		public static GameEducationNode CreateInstance()
		{
			return (GameEducationNode)UIPackage.CreateObject("GameEducationUI", "GameEducationNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller and child indices must match the component's layout order. If a child at
			// an index has another type, these direct casts throw InvalidCastException.
			tab = GetControllerAt(0);
			pageList = (GList)GetChildAt(0);
			bottomTabNode = (BottomTabNode)GetChildAt(1);
			tabBtn1 = (EduTabButton)GetChildAt(2);
			tabBtn2 = (EduTabButton)GetChildAt(3);
			tabBtn3 = (EduTabButton)GetChildAt(4);
			tabBtn4 = (EduTabButton)GetChildAt(5);
			tabBtn5 = (EduTabButton)GetChildAt(6);
			userLevelNode = (EducationUI.UserLevelNode)GetChildAt(7);
			rankBtn = (RankBtn)GetChildAt(8);
			offlineBtn = (OfflineBtn)GetChildAt(9);
			taskBtn = (TaskBtn)GetChildAt(10);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// FairyGUI's base ConstructFromResource runs ConstructFromXML first, so the child
			// fields are already bound when Awake uses them.
			Awake();
		}

		public override void Dispose()
		{
			// The data references are cleared before the base disposes the children.
			OnDestroy();
			base.Dispose();
		}

		void Awake()
		{
			// The provider picks each slot's resource URL by index and the renderer fills it, so
			// every page slot can be a different component type.
			pageList.itemProvider = pageItemProvider;
			pageList.itemRenderer = pageItemRenderer;

			tabBtn1.onClick.Add(travelTabEvent);
			tabBtn2.onClick.Add(talentTabEvent);
			tabBtn3.onClick.Add(chapterTabEvent);
			tabBtn4.onClick.Add(weaponTabEvent);
			tabBtn5.onClick.Add(orderTabEvent);

			// Each lock button passes its own system key, so lockedBtnEvent can show that system's
			// unlock condition.
			bottomTabNode.tabLockBtn1.onClick.Add(() => lockedBtnEvent(UnlockSystemDataHandler.TravelSystem));
			bottomTabNode.tabLockBtn2.onClick.Add(() => lockedBtnEvent(UnlockSystemDataHandler.TalentSystem));
			bottomTabNode.tabLockBtn3.onClick.Add(() => lockedBtnEvent(UnlockSystemDataHandler.ChapterSystem));
			bottomTabNode.tabLockBtn4.onClick.Add(() => lockedBtnEvent(UnlockSystemDataHandler.WeaponSystem));
			bottomTabNode.tabLockBtn5.onClick.Add(() => lockedBtnEvent(UnlockSystemDataHandler.OrderSystem));

			rankBtn.onClick.Add(rankBtnEvent);
			offlineBtn.onClick.Add(offlineBtnEvent);
		}

		void OnDestroy()
		{
			educationNode = null;
			educationData = null;
		}

		/// <summary>
		/// Run this before any page renders or any locked tab is pressed. The renderer passes
		/// educationData to each page, and lockedBtnEvent calls educationNode.
		/// </summary>
		public void Reload(EducationUI.EducationNode educationNode, EducationData educationData, GameEducationWindow window)
		{
			this.educationNode = educationNode;
			this.educationData = educationData;

			userLevelNode.Reload(educationData);
			taskBtn.reloadData(educationData);
			bottomTabNode.reloadLockView();
			// The rank button's visibility is checked only here, so it changes on the next Reload
			// and not at the moment of unlock.
			rankBtn.visible = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked(UnlockSystemDataHandler.RankSystem);

			// Setting numItems creates the five pages, and the chapter page then opens as the
			// default.
			pageList.numItems = TabCount;
			selectTab(ChapterTabIndex);
		}

		/// <summary>
		/// Indices 0 to 3 each map to their own page. Every other index, including OrderTabIndex 4,
		/// gets the order page.
		/// </summary>
		string pageItemProvider(int index)
		{
			switch (index)
			{
				case TravelTabIndex:
					return TravelNode.URL;
				case TalentTabIndex:
					return TalentNode.URL;
				case ChapterTabIndex:
					return ChapterNode.URL;
				case WeaponTabIndex:
					return WeaponEquipNode.URL;
				default:
					return OrderNode.URL;
			}
		}

		void pageItemRenderer(int index, GObject obj)
		{
			// Each page gets the list's current size so it can fit itself to the visible area.
			Vector2 pageSize = pageList.size;
			switch (index)
			{
				case TravelTabIndex:
					(obj as TravelNode).Reload(educationData, pageSize);
					break;
				case TalentTabIndex:
					(obj as TalentNode).Reload(educationData, pageSize);
					break;
				case ChapterTabIndex:
					(obj as ChapterNode).Reload(educationData, pageSize);
					break;
				case WeaponTabIndex:
					(obj as WeaponEquipNode).Reload(educationData, pageSize);
					break;
				// The default branch is the order page, matching the default in pageItemProvider.
				default:
					(obj as OrderNode).reload(educationData, pageSize);
					break;
			}
		}

		/// <summary>
		/// 切换到第 index 页
		/// </summary>
		public void selectTab(int index)
		{
			// Every selector is set from the same index, so the parts never disagree. For example,
			// index 2 selects tabBtn3 and deselects the other four buttons.
			tabIndex = index;
			tab.selectedIndex = index;
			bottomTabNode.page.selectedIndex = index;
			tabBtn1.selected = index == TravelTabIndex;
			tabBtn2.selected = index == TalentTabIndex;
			tabBtn3.selected = index == ChapterTabIndex;
			tabBtn4.selected = index == WeaponTabIndex;
			tabBtn5.selected = index == OrderTabIndex;
			// Scrolls with animation so the chosen page is placed at the first position of the
			// list.
			pageList.ScrollToView(index, true, true);
			//页面滚入视野时重新显示(虚拟列表的做法)，订单等按时间刷新的内容随之更新
			pageItemRenderer(index, pageList.GetChildAt(index));
		}

		void travelTabEvent()
		{
			selectTab(TravelTabIndex);
			// After the switch, the guide system gets a touch notification for this tab.
			// orderTabEvent posts no notification.
			GuideDataHandler.PostNotification(GuideNotification.GuideTouchGameEntryMissionBtnNotification);
		}

		void talentTabEvent()
		{
			selectTab(TalentTabIndex);
			GuideDataHandler.PostNotification(GuideNotification.GuideTouchGameEntryTalentBtnNotification);
		}

		void chapterTabEvent()
		{
			selectTab(ChapterTabIndex);
			GuideDataHandler.PostNotification(GuideNotification.GuideTouchGameEntryChapterBtnNotification);
		}

		void weaponTabEvent()
		{
			selectTab(WeaponTabIndex);
			GuideDataHandler.PostNotification(GuideNotification.GuideTouchGameEntryWeaponBtnNotification);
		}

		void orderTabEvent()
		{
			selectTab(OrderTabIndex);
		}

		//未解锁的页签：提示解锁条件
		void lockedBtnEvent(string system)
		{
			UnlockConditionConfig conditionConfig = DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockConditionConfig(system);
			if (conditionConfig.hasType(UnlockConditionType.ChapterId))
			{
				// The chapter config is read at ChapterId - 1. For example, a condition with
				// ChapterId 3 reads chapter entry 2.
				ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("chapter", conditionConfig.ChapterId - 1);
				// Shows the "unlock by passing" text with the localized chapter title filled in.
				educationNode.showNoticeInformationNodeByString(string.Format(Common.LocalizedStringForKey("通过{0}节解锁", true), Common.LocalizedStringForKey(objectConfig.Title, true)));
			}
			else
			{
				// Conditions without a chapter show the level text from the unlock handler
				// instead.
				educationNode.showNoticeInformationNodeByString(DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockLevelStr(system));
			}
		}

		void rankBtnEvent()
		{
			// Both buttons open their windows through the shared PopupManager singleton.
			SingletonData<PopupManager>.Instance.ShowWindow<RankWindow>();
		}

		void offlineBtnEvent()
		{
			SingletonData<PopupManager>.Instance.ShowWindow<OfflineRewardWindow>();
		}
	}
}
