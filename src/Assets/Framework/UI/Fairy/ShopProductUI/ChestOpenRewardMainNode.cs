/*
 * Top of the reward view's nesting: its child 0 is cast to ChestOpenRewardAdapterNode, whose own
 * mainNode is the ChestOpenRewardNode that holds the content.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenRewardMainNode : GComponent
    {
        public ChestOpenRewardAdapterNode adapterNode;

        public const string URL = "ui://ga8a8pe0ih4r25";

        public static ChestOpenRewardMainNode CreateInstance()
        {
            return (ChestOpenRewardMainNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenRewardMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.adapterNode = (ChestOpenRewardAdapterNode)this.GetChildAt(0);
        }
    }
}
