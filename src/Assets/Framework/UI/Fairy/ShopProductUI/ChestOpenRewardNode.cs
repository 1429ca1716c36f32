/*
 * Reward panel with a status controller, background, title, a nested ACCNode, a nested
 * ChestRewardNode and a button. The six fields are filled in ConstructFromXML from controller 0
 * and children 0 to 4.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenRewardNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GTextField titleLabel;
        public ACCNode accNode;
        public ChestRewardNode rewardNode;
        public GButton btn;

        public const string URL = "ui://ga8a8pe0ih4r26";

        public static ChestOpenRewardNode CreateInstance()
        {
            return (ChestOpenRewardNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenRewardNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.status = this.GetControllerAt(0);
            this.bg = (GImage)this.GetChildAt(0);
            this.titleLabel = (GTextField)this.GetChildAt(1);
            // These two casts need the package to build the nested children as ACCNode and
            // ChestRewardNode, or construction throws.
            this.accNode = (ACCNode)this.GetChildAt(2);
            this.rewardNode = (ChestRewardNode)this.GetChildAt(3);
            this.btn = (GButton)this.GetChildAt(4);
        }
    }
}
