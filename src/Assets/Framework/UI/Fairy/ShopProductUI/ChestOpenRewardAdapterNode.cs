/*
 * Keeps child 0 as a ChestOpenRewardNode in mainNode. ChestOpenRewardMainNode holds this adapter,
 * so the reward view nests main, then adapter, then node.
 */
namespace ShopProductUI
{
    using FairyGUI;
    public class ChestOpenRewardAdapterNode : GComponent
    {
        public ChestOpenRewardNode mainNode;

        public const string URL = "ui://ga8a8pe0ih4r22";

        public static ChestOpenRewardAdapterNode CreateInstance()
        {
            return (ChestOpenRewardAdapterNode)UIPackage.CreateObject("ShopProductUI", "ChestOpenRewardAdapterNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            this.mainNode = (ChestOpenRewardNode)this.GetChildAt(0);
        }
    }
}
