/*
 * Shows the equipment list. reload stores the EducationData and list data and rebuilds every row.
 * The item provider picks one of two resources per entry type, and the renderer hides placeholder
 * cells and fills equipment cells. A click opens the accessory or weapon upgrade window for the
 * clicked cell.
 */
using FairyGUI;
using UnityEngine;
using EducationUI;
using FairyGUI.Utils;

namespace GameEducationUI
{
	public class WeaponListNode : GComponent
	{
		public const string URL = "ui://8z69s5wtojnod93";

		public GList list;
		public EducationData educationData {
			get;
			private set;
		}

		private WeaponEquipListData _weaponEquipListData;

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}

		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}

		private void Awake()
		{
			list.itemProvider = ListItemProvider;
			list.itemRenderer = ListItemRenderer;
			// Turns off drag scrolling by touch for the list's scroll pane.
			list.scrollPane.touchEffect = false;
			list.onClickItem.Add(itemClickEvent);
		}

		public void reload(EducationData educationData, WeaponEquipListData weaponEquipListData)
		{
			this.educationData = educationData;
			this._weaponEquipListData = weaponEquipListData;
			// Zeroing numItems first makes the list drop all rows and render each again, even when
			// the count is unchanged.
			this.list.numItems = 0;
			this.list.numItems = this._weaponEquipListData.list.Count;
		}

		private void OnDestroy()
		{
		}

		private void itemClickEvent(EventContext context) {
			// This guide notification is posted on every click, before the cell type is checked.
			GuideDataHandler.PostNotification("GuideTouchCanWeaponBtnNotification", null, null);
			WeaponEquipCellNode cellNode = context.data as WeaponEquipCellNode;
			if(cellNode == null)
				return;
			// Order matters here. An accessory wins over a weapon instance, and a cell with
			// neither opens the window with only the weapon config and posts a second guide
			// notification.
			if(cellNode.accInstanceData != null) {
				ACCUpgradeWindow accUpgradeWindow = new ACCUpgradeWindow(cellNode.accInstanceData, false);
				SingletonData<PopupManager>.Instance.ShowWindow(accUpgradeWindow);
				return;
			}
			if(cellNode.weaponInstanceData != null) {
				WeaponEquipUpgradeWindow weaponEquipUpgradeWindow = new WeaponEquipUpgradeWindow(cellNode.weaponInstanceData, cellNode.weaponData, false);
				SingletonData<PopupManager>.Instance.ShowWindow(weaponEquipUpgradeWindow);
				return;
			}
			WeaponEquipUpgradeWindow weaponEquipUpgradeWindow1 = new WeaponEquipUpgradeWindow(cellNode.weaponData, false);
			SingletonData<PopupManager>.Instance.ShowWindow(weaponEquipUpgradeWindow1);
			GuideDataHandler.PostNotification("GuideTouchCanUnlockWeaponBtnNotification", null, null);
		}

		private string ListItemProvider(int index)
		{
			// InitCell entries use a different resource from equipment cells, so the renderer's
			// casts match each type.
			if (_weaponEquipListData.list[index].type == WeaponequipType.InitCell)
				return "ui://8z69s5wtl3zed8l";
			return "ui://8z69s5wtxagad3l";
		}

		private void ListItemRenderer(int index, GObject obj)
		{
			WeaponEquipUIData info = _weaponEquipListData.list[index];
			// Placeholder cells are hidden and get no data.
			if (info.type == WeaponequipType.InitCell)
			{
				(obj as WeaponEquipInitCellNode).visible = false;
				return;
			}
			WeaponEquipCellNode dataNode = obj as WeaponEquipCellNode;
			dataNode.visible = true;
			dataNode.reload(educationData);
			if (info.equipment != null)
			{
				IEquipment equipment = info.equipment;
				// equipType 3 is treated as an accessory. Any other type is treated as a weapon
				// instance, whose config is looked up in educationData.weaponDatas by configId.
				if (equipment.equipType == 3) {
					AccInstanceData accData = equipment as AccInstanceData;
					dataNode.reloadAccInstance(accData);
				} else {
					WeaponInstanceData weaponData = equipment as WeaponInstanceData;
					WeaponData weaponConifg = DictionaryConvert.objectValue<int, WeaponData>(educationData.weaponDatas, weaponData.configId);
					dataNode.reloadWeaponInstance(weaponConifg, weaponData);
				}
			}
			else
			{
				// Entries without equipment pass only the weapon config, with a null instance.
				dataNode.reloadWeaponInstance(info.weaponData, null);
			}
		}

		public static WeaponListNode CreateInstance()
		{
			return (WeaponListNode)UIPackage.CreateObject("GameEducationUI", "WeaponListNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			list = (GList)GetChildAt(0);
		}
	}
}
