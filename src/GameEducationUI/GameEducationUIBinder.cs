/*
 * Registers the C# classes of the GameEducationUI package with FairyGUI's object factory. After
 * this, building a package item, whether top-level or nested inside another component, yields the
 * matching typed class instead of a plain FairyGUI object. The typed ConstructFromXML overrides in
 * the other classes cast their children to these classes. So this registration must happen before
 * any of them is created, or those casts fail.
 */
namespace GameEducationUI {
	public class GameEducationUIBinder
	{
		/// <summary>
		/// Call once, before the first CreateInstance or package load that builds any of these
		/// components. Objects already built keep their plain types, because registration affects
		/// only later creations. Each call only records a URL-to-type mapping, so the order of the
		/// calls does not matter.
		/// </summary>
		public static void BindAll()
		{
			// Each key must equal the URL constant declared on its class, as it does for every
			// class shown here. An item whose URL is missing from this list is built as a plain
			// FairyGUI object, and a cast to its typed class then fails.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wt9ud0d39", typeof(ChapterOtherCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wt9ud0d3b", typeof(OfflineBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtccurd87", typeof(SoldACCAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtccurd88", typeof(SoldACCNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtcqs81n", typeof(OrderNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtcyoyd5p", typeof(OrderProductCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wted2xd5q", typeof(OrderSellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wted2xd5r", typeof(OrderOtherSellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtfxdkd34", typeof(ChapterGoBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtg4pyd5n", typeof(TablentAllInfoNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtgc7od8q", typeof(WeaponAbilityCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wthyzid6w", typeof(WeaponChipNotEnoughAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wthyzid6x", typeof(WeaponChipNotEnoughCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wthyzid6z", typeof(WeaponChipNotEnoughMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wthyzid70", typeof(WeaponChipNotEnoughNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wti00fd82", typeof(ChestBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtjhc1d6n", typeof(MissionBarIconNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtkxu6d7k", typeof(ACCUpgradeAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtkxu6d7l", typeof(ACCUpgradeMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtkxu6d7m", typeof(ACCUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtl3zed8l", typeof(WeaponEquipInitCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtl6tvd8m", typeof(SoldCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtl6tvd8n", typeof(SoldCellTitleNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtm2hr0", typeof(EndlessRulesAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtm2hr3", typeof(EndlessRulesMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtm2hr4", typeof(EndlessRulesNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtm2hr6", typeof(EndlessRulesDescNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wto6phd72", typeof(RankBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtojnod93", typeof(WeaponListNode));
			// The talent rules chain is MainNode, then AdapterNode, then Node, then DescNode. Each
			// one casts a child to the next, so removing any of these four lines breaks the cast
			// one level up.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d63", typeof(TalentRulesAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d64", typeof(TalentRulesMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d65", typeof(TalentRulesNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d66", typeof(TalentRulesDescNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d67", typeof(MissionCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d69", typeof(MissionBarNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d6c", typeof(MissionBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtp4q0d6g", typeof(MissionRewardCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtpbkkd7p", typeof(ACCUpgradeBookNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wts36nd8j", typeof(WeaponOtherNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtsh03d8a", typeof(OrderRefreshNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtt1f5d8k", typeof(SoldChipNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttpls10", typeof(TalentNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttpls11", typeof(TablentCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttpls5", typeof(BottomTabNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttplsl", typeof(EduTabButton));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttplsn", typeof(ChapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttplsr", typeof(ChapterCellNode));
			// GameEducationMainNode casts child 0 to GameEducationAdapterNode, which casts child 1
			// to GameEducationNode. All three of these lines are needed to build the root view.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttwnd0", typeof(GameEducationNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttwnd1", typeof(GameEducationMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wttwnd2", typeof(GameEducationAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtu55qd89", typeof(SoldACCMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtu90ud8t", typeof(TaskBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtuzdtd97", typeof(HeroSaNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtuzdtd98", typeof(HeroSpeakNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtuzdtd99", typeof(WeaponResetCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtv64xd8s", typeof(OrderListNode));
			// TablentUpgradeNode casts child 0 to TablentUpgradeBtn, so both this line and the
			// next are required.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtvcv7d50", typeof(TablentUpgradeNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtvcv7d51", typeof(TablentUpgradeBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtvj8pd5x", typeof(TravelNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtw4frd5m", typeof(TablentLearnNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwpayd7z", typeof(LockedBtn));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8u", typeof(WeaponResetAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8v", typeof(WeaponResetMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8w", typeof(WeaponResetNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8x", typeof(ResetWeaponCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8y", typeof(WeaponResetResultAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd8z", typeof(WeaponResetResultMainNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtwt4qd90", typeof(WeaponResetResultNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3c", typeof(WeaponEquipNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3i", typeof(WeaponEquipSlotNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3j", typeof(HeroInfoNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3k", typeof(WeaponBarNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3l", typeof(WeaponEquipCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3m", typeof(EquipMaterialCellNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3n", typeof(WeaponEquipUpgradeAdapterNode));
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3o", typeof(WeaponEquipUpgradeMainNode));
			// The extension types only need a parameterless constructor, which every shown class
			// declares, so the factory can instantiate them.
			FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://8z69s5wtxagad3p", typeof(WeaponEquipUpgradeNode));
		}
	}
}
