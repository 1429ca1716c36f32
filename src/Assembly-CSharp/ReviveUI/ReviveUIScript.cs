/*
 * Typed bindings for the ReviveUI FairyGUI package. ReviveMainNode holds ReviveAdapterNode at
 * child 0, which holds the ReviveNode panel; that panel exposes a title, a time label, a plain
 * button and an AdsGetButton. ReviveUIBinder.BindAll registers the four item URLs and must run
 * before any of them is created, or the casts in CreateInstance and ConstructFromXML throw.
 */
namespace ReviveUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class AdsGetButton : GButton
    {
        public GImage iconNode;

        public const string URL = "ui://wxohug38nj3s4";

        public static AdsGetButton CreateInstance()
        {
            return (AdsGetButton)UIPackage.CreateObject("ReviveUI", "AdsGetButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The icon is a GImage, so child 0 must be a plain image in the package for this cast
            // to hold.
            iconNode = (GImage)GetChildAt(0);
        }
    }

    public class ReviveAdapterNode : GComponent
    {
        public ReviveNode mainNode;

        public const string URL = "ui://wxohug38nj3s0";

        public static ReviveAdapterNode CreateInstance()
        {
            return (ReviveAdapterNode)UIPackage.CreateObject("ReviveUI", "ReviveAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The adapter exposes only the panel; there is no close button field here.
            mainNode = (ReviveNode)GetChildAt(0);
        }
    }

    public class ReviveMainNode : GComponent
    {
        public ReviveAdapterNode adapterNode;

        public const string URL = "ui://wxohug38nj3s2";

        public static ReviveMainNode CreateInstance()
        {
            return (ReviveMainNode)UIPackage.CreateObject("ReviveUI", "ReviveMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (ReviveAdapterNode)GetChildAt(0);
        }
    }

    public class ReviveNode : GComponent
    {
        public GImage titleBg;
        public GTextField titleLabel;
        public GTextField timeLabel;
        public GButton fullBtn;
        public AdsGetButton adsBtn;

        public const string URL = "ui://wxohug38nj3s3";

        public static ReviveNode CreateInstance()
        {
            return (ReviveNode)UIPackage.CreateObject("ReviveUI", "ReviveNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleBg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            timeLabel = (GTextField)GetChildAt(2);
            fullBtn = (GButton)GetChildAt(3);
            // The ads button uses its own class, so BindAll must have registered AdsGetButton
            // before the panel is built.
            adsBtn = (AdsGetButton)GetChildAt(4);
        }
    }

    public class ReviveUIBinder
    {
        public static void BindAll()
        {
            // Each URL matches the URL constant of the class it names; order among these calls
            // does not matter.
            UIObjectFactory.SetPackageItemExtension("ui://wxohug38nj3s0", typeof(ReviveAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://wxohug38nj3s2", typeof(ReviveMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://wxohug38nj3s3", typeof(ReviveNode));
            UIObjectFactory.SetPackageItemExtension("ui://wxohug38nj3s4", typeof(AdsGetButton));
        }
    }
}
