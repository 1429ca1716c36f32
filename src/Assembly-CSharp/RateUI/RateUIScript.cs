/*
 * Typed bindings for the RateUI FairyGUI package: RateMainNode holds RateAdapterNode, which holds
 * the RateNode panel with a title, a RateUIOrangeButton and five star buttons.
 * RateUIBinder.BindAll maps each item URL to its class and must run before any of these objects is
 * created, since the field casts depend on those registrations.
 */
namespace RateUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class RateAdapterNode : GComponent
    {
        public Controller status;
        public GButton fullScreenCloseButton;
        public RateNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://tohc33x4lk683";

        public static RateAdapterNode CreateInstance()
        {
            return (RateAdapterNode)UIPackage.CreateObject("RateUI", "RateAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // Children and the status controller are indexed separately; child 0 is the
            // full-screen button, so the panel at 1 and the close button at 2 are drawn over it.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (RateNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }

    public class RateMainNode : GComponent
    {
        public RateAdapterNode adapterNode;

        public const string URL = "ui://tohc33x4qqb0c";

        public static RateMainNode CreateInstance()
        {
            return (RateMainNode)UIPackage.CreateObject("RateUI", "RateMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (RateAdapterNode)GetChildAt(0);
        }
    }

    public class RateNode : GComponent
    {
        public Controller status;
        public GTextField titleLabel;
        public RateUIOrangeButton rateBtn;
        public GButton star1;
        public GButton star2;
        public GButton star3;
        public GButton star4;
        public GButton star5;

        public const string URL = "ui://tohc33x4lk685";

        public static RateNode CreateInstance()
        {
            return (RateNode)UIPackage.CreateObject("RateUI", "RateNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            // Cast to RateUIOrangeButton, which needs BindAll to have registered that button's URL
            // first.
            rateBtn = (RateUIOrangeButton)GetChildAt(2);
            // Child 3 is unbound, so the five stars occupy indices 4 to 8; star1 to star5 depend
            // on that order in the package.
            star1 = (GButton)GetChildAt(4);
            star2 = (GButton)GetChildAt(5);
            star3 = (GButton)GetChildAt(6);
            star4 = (GButton)GetChildAt(7);
            star5 = (GButton)GetChildAt(8);
        }
    }

    public class RateUIBinder
    {
        public static void BindAll()
        {
            // Includes the button class used inside RateNode; without it the rateBtn cast fails
            // when a RateNode is built.
            UIObjectFactory.SetPackageItemExtension("ui://tohc33x4g3sya", typeof(RateUIOrangeButton));
            UIObjectFactory.SetPackageItemExtension("ui://tohc33x4lk683", typeof(RateAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://tohc33x4lk685", typeof(RateNode));
            UIObjectFactory.SetPackageItemExtension("ui://tohc33x4qqb0c", typeof(RateMainNode));
        }
    }

    public class RateUIOrangeButton : GButton
    {
        public GImage bg;

        public const string URL = "ui://tohc33x4g3sya";

        public static RateUIOrangeButton CreateInstance()
        {
            return (RateUIOrangeButton)UIPackage.CreateObject("RateUI", "RateUIOrangeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
        }
    }
}
