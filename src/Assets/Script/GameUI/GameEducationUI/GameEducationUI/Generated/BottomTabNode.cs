/*
 * Builds a five-tab bottom bar from a FairyGUI package item. ConstructFromXML binds the controller
 * and children by fixed index, ConstructFromResource then runs Awake, and Dispose runs OnDestroy
 * before the base teardown. reloadLockView reads the unlock state of five system keys. It shows a
 * lock button over each locked tab and the tab icon on each unlocked one, and reports every
 * unlocked tab to the unlock statistics. It reads the bound fields, so it only works after
 * construction.
 */
namespace GameEducationUI
{
	using FairyGUI;

	public class BottomTabNode : GComponent
	{
		public Controller page;
		public GImage allButtonBackground;
		public GImage tab1Line;
		public GImage tab2Line;
		public GImage tab3Line;
		public GImage tab4Line;
		public GImage tabBackground;
		public GImage tabIcon1;
		public GTextField tabLabel1;
		public GImage tabIcon2;
		public GTextField tabLabel2;
		public GImage tabIcon3;
		public GTextField tabLabel3;
		public GImage tabIcon4;
		public GTextField tabLabel4;
		public GImage tabIcon5;
		public GTextField tabLabel5;
		public LockedBtn tabLockBtn1;
		public LockedBtn tabLockBtn2;
		public LockedBtn tabLockBtn3;
		public LockedBtn tabLockBtn4;
		public LockedBtn tabLockBtn5;
		/// <summary>
		/// Package item URL that identifies this component's resource.
		/// </summary>
		public const string URL = "ui://8z69s5wttpls5";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// The base call has already run ConstructFromXML by this point, so every bound field
			// is set before Awake runs.
			this.Awake();
		}

		public override void Dispose()
		{
			this.OnDestroy();
			base.Dispose();
		}

		private void Awake()
		{
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

		private void OnDestroy()
		{
		}

		public void reloadLockView()
		{
			UnlockSystemDataHandler unlockSystemDataHandler = DataHandler<UnlockSystemDataHandler>.Instance;
			// Each tab maps to one system key, from tab 1 "travel" to tab 5 "order". A lock button
			// is visible exactly when its key is not unlocked.
			this.tabLockBtn1.visible = !unlockSystemDataHandler.isSystemUnlocked("travel", null, false);
			this.tabLockBtn2.visible = !unlockSystemDataHandler.isSystemUnlocked("talent", null, false);
			this.tabLockBtn3.visible = !unlockSystemDataHandler.isSystemUnlocked("chapter", null, false);
			this.tabLockBtn4.visible = !unlockSystemDataHandler.isSystemUnlocked("weapon", null, false);
			this.tabLockBtn5.visible = !unlockSystemDataHandler.isSystemUnlocked("order", null, false);

			// Statistics are saved on every call for each unlocked tab, with a label and the tab's
			// index from 1 to 5. Locked tabs report nothing.
			if (!this.tabLockBtn1.visible)
			{
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("任务系统", 1);
			}
			if(!this.tabLockBtn2.visible)
			{
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("内功系统", 2);
			}
			if(!this.tabLockBtn3.visible)
			{
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("挑战门派系统", 3);
			}
			if(!this.tabLockBtn4.visible)
			{
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("装备系统", 4);
			}
			if(!this.tabLockBtn5.visible)
			{
				DataHandler<UnlockSystemDataHandler>.Instance.SaveUnlockSystemByStatistics("回收系统", 5);
			}

			// Icons take the opposite of lock visibility, so an unlocked tab shows its icon and a
			// locked tab shows only its lock button.
			this.tabIcon1.visible = !tabLockBtn1.visible;
			this.tabIcon2.visible = !tabLockBtn2.visible;
			this.tabIcon3.visible = !tabLockBtn3.visible;
			this.tabIcon4.visible = !tabLockBtn4.visible;
			this.tabIcon5.visible = !tabLockBtn5.visible;
		}

		public static BottomTabNode CreateInstance()
		{
			// The cast succeeds only if this item's URL has been mapped to BottomTabNode through
			// UIObjectFactory beforehand.
			return (BottomTabNode)UIPackage.CreateObject("GameEducationUI", "BottomTabNode");
		}

		public BottomTabNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Indices follow the child order in the package layout. Children 1 and 6 are not
			// bound, and reordering the layout breaks these casts.
			this.page = this.GetControllerAt(0);
			this.allButtonBackground = (FairyGUI.GImage)this.GetChildAt(0);
			this.tab1Line = (FairyGUI.GImage)this.GetChildAt(2);
			this.tab2Line = (FairyGUI.GImage)this.GetChildAt(3);
			this.tab3Line = (FairyGUI.GImage)this.GetChildAt(4);
			this.tab4Line = (FairyGUI.GImage)this.GetChildAt(5);
			this.tabBackground = (FairyGUI.GImage)this.GetChildAt(7);
			this.tabIcon1 = (FairyGUI.GImage)this.GetChildAt(8);
			this.tabLabel1 = (FairyGUI.GTextField)this.GetChildAt(9);
			this.tabIcon2 = (FairyGUI.GImage)this.GetChildAt(10);
			this.tabLabel2 = (FairyGUI.GTextField)this.GetChildAt(11);
			this.tabIcon3 = (FairyGUI.GImage)this.GetChildAt(12);
			this.tabLabel3 = (FairyGUI.GTextField)this.GetChildAt(13);
			this.tabIcon4 = (FairyGUI.GImage)this.GetChildAt(14);
			this.tabLabel4 = (FairyGUI.GTextField)this.GetChildAt(15);
			this.tabIcon5 = (FairyGUI.GImage)this.GetChildAt(16);
			this.tabLabel5 = (FairyGUI.GTextField)this.GetChildAt(17);
			this.tabLockBtn1 = (LockedBtn)this.GetChildAt(18);
			this.tabLockBtn2 = (LockedBtn)this.GetChildAt(19);
			this.tabLockBtn3 = (LockedBtn)this.GetChildAt(20);
			this.tabLockBtn4 = (LockedBtn)this.GetChildAt(21);
			this.tabLockBtn5 = (LockedBtn)this.GetChildAt(22);
		}
	}
}
