/*
 * Binds the weapon equip/upgrade panel: two controllers, page and btnStatus, and twenty-one
 * children. These cover images, name, level, upgrade, rate and range labels, two lists, and the
 * equip, upgrade, unlock, unload, access, sell and reset buttons. Every lookup is by position, so
 * the fields track the layout's child order exactly. WeaponEquipUpgradeAdapterNode holds this
 * panel as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponEquipUpgradeNode : GComponent {
        public Controller page;
        public Controller btnStatus;
        public GImage bg;
        public GImage contentBg;
        public GComponent iconNode;
        public GTextField nameLabel;
        public GImage bg2;
        public GTextField levelLabel;
        public GTextField upgradeLabel;
        public GList list;
        public GTextField maxLevelLabel;
        public GButton equipBtn;
        public GButton upgradeBtn;
        public GButton unlockBtn;
        public GButton unloadBtn;
        public GButton accessBtn;
        public GTextField label1;
        public GTextField rateLabel;
        public GTextField rangeLabel;
        public GButton sellBtn;
        public GTextField label2;
        public GList abilityList;
        public GButton resetBtn;

        public const string URL = "ui://8z69s5wtxagad3p";

        public static WeaponEquipUpgradeNode CreateInstance() {
            return (WeaponEquipUpgradeNode) UIPackage.CreateObject("GameEducationUI", "WeaponEquipUpgradeNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            // Controller indices are a separate sequence from child indices, so controller 0 and
            // child 0 are unrelated.
            page = GetControllerAt(0);
            btnStatus = GetControllerAt(1);
            bg = (GImage)GetChildAt(0);
            contentBg = (GImage)GetChildAt(1);
            iconNode = (GComponent)GetChildAt(2);
            nameLabel = (GTextField)GetChildAt(3);
            bg2 = (GImage)GetChildAt(4);
            levelLabel = (GTextField)GetChildAt(5);
            upgradeLabel = (GTextField)GetChildAt(6);
            list = (GList)GetChildAt(7);
            maxLevelLabel = (GTextField)GetChildAt(8);
            equipBtn = (GButton)GetChildAt(9);
            upgradeBtn = (GButton)GetChildAt(10);
            unlockBtn = (GButton)GetChildAt(11);
            unloadBtn = (GButton)GetChildAt(12);
            accessBtn = (GButton)GetChildAt(13);
            label1 = (GTextField)GetChildAt(14);
            rateLabel = (GTextField)GetChildAt(15);
            rangeLabel = (GTextField)GetChildAt(16);
            sellBtn = (GButton)GetChildAt(17);
            label2 = (GTextField)GetChildAt(18);
            // Children 19 and 20 get no field; abilityList is child 21 and resetBtn is child 22.
            // Inserting or removing any earlier child in the layout would bind these to the wrong
            // objects or make the casts throw.
            abilityList = (GList)GetChildAt(21);
            resetBtn = (GButton)GetChildAt(22);
        }
    }
}
