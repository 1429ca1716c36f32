/*
 * Gives typed access to components of the MissionRewardUI FairyGUI package. Each class keeps the
 * package URL of its item, a CreateInstance factory that builds it from the package, and a
 * ConstructFromXML override that stores children and controllers in fields by position. The types
 * nest: MissionBattleMainNode holds a MissionBattleAdapterNode at child 0, which holds the
 * MissionBattleNode panel and a close button, while MissionBattleCellNode is built as its own
 * item. The casts succeed only once these URLs have been registered to these classes with
 * UIObjectFactory.
 */
namespace MissionRewardUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class MissionBattleAdapterNode : GComponent
    {
        public MissionBattleNode mainNode;
        public GButton closeButton;

        /// <summary>
        /// FairyGUI item address; the package builds this class for the item only after this exact
        /// string is registered with UIObjectFactory.SetPackageItemExtension.
        /// </summary>
        public const string URL = "ui://lqqlw1equ90ue";

        public static MissionBattleAdapterNode CreateInstance()
        {
            // CreateObject returns a GObject; without that registration it builds a generic
            // component and this cast throws InvalidCastException.
            return (MissionBattleAdapterNode)UIPackage.CreateObject("MissionRewardUI", "MissionBattleAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // FairyGUI calls this once the item's children exist, so the lookups below run after
            // the base call and can find them.
            base.ConstructFromXML(xml);

            // Indices follow the child order saved in the package; moving a child in the editor
            // shifts them and makes these casts fail.
            mainNode = (MissionBattleNode)GetChildAt(0);
            closeButton = (GButton)GetChildAt(1);
        }
    }

    public class MissionBattleCellNode : GComponent
    {
        public Controller page;
        public GLoader iconNode;
        public GComponent chipNode;
        public GComponent weaponNode;
        public GTextField countLabel;
        public GTextField titleLabel;

        public const string URL = "ui://lqqlw1equ90uf";

        public static MissionBattleCellNode CreateInstance()
        {
            return (MissionBattleCellNode)UIPackage.CreateObject("MissionRewardUI", "MissionBattleCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are numbered apart from children, so controller 0 and child 0 are
            // different objects; child 0 gets no field here, and the named parts start at index 1.
            page = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(1);
            chipNode = (GComponent)GetChildAt(2);
            weaponNode = (GComponent)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
            titleLabel = (GTextField)GetChildAt(5);
        }
    }

    public class MissionBattleMainNode : GComponent
    {
        public MissionBattleAdapterNode adapterNode;

        public const string URL = "ui://lqqlw1equ90ug";

        public static MissionBattleMainNode CreateInstance()
        {
            return (MissionBattleMainNode)UIPackage.CreateObject("MissionRewardUI", "MissionBattleMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (MissionBattleAdapterNode)GetChildAt(0);
        }
    }

    public class MissionBattleNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GList list;
        public GTextField titleLabel;
        public GTextField descLabel;
        public GTextField missionDescLabel;
        public GTextField missionTimeLabel;

        public const string URL = "ui://lqqlw1equ90uh";

        public static MissionBattleNode CreateInstance()
        {
            return (MissionBattleNode)UIPackage.CreateObject("MissionRewardUI", "MissionBattleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            // Child 1 has no field, so the list is index 2 and the labels follow from 3 to 6.
            list = (GList)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            descLabel = (GTextField)GetChildAt(4);
            missionDescLabel = (GTextField)GetChildAt(5);
            missionTimeLabel = (GTextField)GetChildAt(6);
        }
    }

    public class MissionGetRewardAdapterNode : GComponent
    {
        public MissionGetRewardNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://lqqlw1equ90u9";

        public static MissionGetRewardAdapterNode CreateInstance()
        {
            return (MissionGetRewardAdapterNode)UIPackage.CreateObject("MissionRewardUI", "MissionGetRewardAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            mainNode = (MissionGetRewardNode)GetChildAt(0);
            closeButton = (GButton)GetChildAt(1);
        }
    }
}
