/*
 * Binds the OrderUI FairyGUI package's components to typed classes and registers them. Three
 * window stacks share one shape: a MainNode holds an AdapterNode at child 0, the adapter holds the
 * content node, and the content exposes labels, lists and buttons; the rules and reward adapters
 * also carry close buttons. OrderUIBinder.BindAll maps each item URL to its class and must run
 * before CreateInstance or before any parent containing these items is built, because every cast
 * here relies on FairyGUI creating the registered class. Fields are filled in ConstructFromXML by
 * child and controller index, so they track the child order saved in the package.
 */
namespace OrderUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class OrderDescNode : GComponent
    {
        public GRichTextField descLabel;

        /// <summary>
        /// Same string that BindAll passes for this class; the two must stay equal or the item is
        /// built as a plain GComponent.
        /// </summary>
        public const string URL = "ui://h9nyvs1qv7n02";

        public static OrderDescNode CreateInstance()
        {
            // Throws InvalidCastException when BindAll has not yet registered this URL.
            return (OrderDescNode)UIPackage.CreateObject("OrderUI", "OrderDescNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Runs after the package has created the children, which is what lets GetChildAt find
            // them.
            base.ConstructFromXML(xml);

            // Child 0 must be a rich text field in the package, or this cast throws.
            descLabel = (GRichTextField)GetChildAt(0);
        }
    }

    public class OrderDoubleRewardAdapterNode : GComponent
    {
        public OrderDoubleRewardNode mainNode;

        public const string URL = "ui://h9nyvs1qtzyx7";

        public static OrderDoubleRewardAdapterNode CreateInstance()
        {
            return (OrderDoubleRewardAdapterNode)UIPackage.CreateObject("OrderUI", "OrderDoubleRewardAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The adapter binds only its panel; the double reward stack has no close button field,
            // unlike the reward and rules adapters.
            mainNode = (OrderDoubleRewardNode)GetChildAt(0);
        }
    }

    public class OrderDoubleRewardGetNode : GComponent
    {
        public GList rewardList;

        public const string URL = "ui://h9nyvs1qtzyx9";

        public static OrderDoubleRewardGetNode CreateInstance()
        {
            return (OrderDoubleRewardGetNode)UIPackage.CreateObject("OrderUI", "OrderDoubleRewardGetNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 is left unbound; the reward list sits at index 1.
            rewardList = (GList)GetChildAt(1);
        }
    }

    public class OrderDoubleRewardMainNode : GComponent
    {
        public OrderDoubleRewardAdapterNode adapterNode;

        public const string URL = "ui://h9nyvs1qtzyxc";

        public static OrderDoubleRewardMainNode CreateInstance()
        {
            return (OrderDoubleRewardMainNode)UIPackage.CreateObject("OrderUI", "OrderDoubleRewardMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (OrderDoubleRewardAdapterNode)GetChildAt(0);
        }
    }

    public class OrderDoubleRewardNode : GComponent
    {
        public Controller status;
        public GTextField titleLabel;
        /// <summary>
        /// Typed as OrderDoubleRewardGetNode, so its list is reachable as getNode.rewardList once
        /// BindAll has registered that class.
        /// </summary>
        public OrderDoubleRewardGetNode getNode;
        public GButton btn4;
        public GButton btn5;

        public const string URL = "ui://h9nyvs1qtzyx8";

        public static OrderDoubleRewardNode CreateInstance()
        {
            return (OrderDoubleRewardNode)UIPackage.CreateObject("OrderUI", "OrderDoubleRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controller 0 is indexed apart from the children, so it does not collide with child
            // 0, which this class leaves unbound while titleLabel takes index 1.
            status = GetControllerAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            getNode = (OrderDoubleRewardGetNode)GetChildAt(2);
            btn4 = (GButton)GetChildAt(3);
            btn5 = (GButton)GetChildAt(4);
        }
    }

    public class OrderDoubleRewardShowCellNode : GComponent
    {
        public Controller page;
        public GLoader iconNode;
        public GComponent weaponNode;
        public GTextField titleLabel;
        public GTextField countLabel;

        public const string URL = "ui://h9nyvs1qtzyxa";

        public static OrderDoubleRewardShowCellNode CreateInstance()
        {
            return (OrderDoubleRewardShowCellNode)UIPackage.CreateObject("OrderUI", "OrderDoubleRewardShowCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(1);
            weaponNode = (GComponent)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
        }
    }

    public class OrderRewardAdapterNode : GComponent
    {
        public OrderRewardNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://h9nyvs1qcyoy0";

        public static OrderRewardAdapterNode CreateInstance()
        {
            return (OrderRewardAdapterNode)UIPackage.CreateObject("OrderUI", "OrderRewardAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            mainNode = (OrderRewardNode)GetChildAt(0);
            closeButton = (GButton)GetChildAt(1);
        }
    }

    public class OrderRewardCellNode : GComponent
    {
        public Controller page;
        public Controller enough;
        public GLoader iconNode;
        public GComponent weaponNode;
        public GTextField countLabel;
        public GTextField titleLabel;

        public const string URL = "ui://h9nyvs1qcyoy1";

        public static OrderRewardCellNode CreateInstance()
        {
            return (OrderRewardCellNode)UIPackage.CreateObject("OrderUI", "OrderRewardCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            // A second controller at index 1; reordering controllers in the editor would swap page
            // and enough without any cast error, since both are plain Controller objects.
            enough = GetControllerAt(1);
            // Child 0 is unbound, so the named children run from index 1 to 4.
            iconNode = (GLoader)GetChildAt(1);
            weaponNode = (GComponent)GetChildAt(2);
            countLabel = (GTextField)GetChildAt(3);
            titleLabel = (GTextField)GetChildAt(4);
        }
    }

    public class OrderRewardMainNode : GComponent
    {
        public OrderRewardAdapterNode adapterNode;

        public const string URL = "ui://h9nyvs1qcyoy3";

        public static OrderRewardMainNode CreateInstance()
        {
            return (OrderRewardMainNode)UIPackage.CreateObject("OrderUI", "OrderRewardMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (OrderRewardAdapterNode)GetChildAt(0);
        }
    }

    public class OrderRewardNode : GComponent
    {
        public Controller enough;
        public GImage bg;
        public GList list;
        public GTextField titleLabel;
        public GButton btn;
        public GTextField bottomLabel;
        public GLoader bottomIcon;
        public GTextField countLabel;

        public const string URL = "ui://h9nyvs1qcyoy4";

        public static OrderRewardNode CreateInstance()
        {
            return (OrderRewardNode)UIPackage.CreateObject("OrderUI", "OrderRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            enough = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            // Child 1 has no field; the list is index 2 and the remaining parts follow in order up
            // to index 7.
            list = (GList)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            btn = (GButton)GetChildAt(4);
            bottomLabel = (GTextField)GetChildAt(5);
            bottomIcon = (GLoader)GetChildAt(6);
            countLabel = (GTextField)GetChildAt(7);
        }
    }

    public class OrderRulesAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public OrderRulesNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://h9nyvs1qv7n00";

        public static OrderRulesAdapterNode CreateInstance()
        {
            return (OrderRulesAdapterNode)UIPackage.CreateObject("OrderUI", "OrderRulesAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // At index 0 this button is drawn lowest, so the rules panel and the close button are
            // drawn over it.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (OrderRulesNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }

    public class OrderRulesMainNode : GComponent
    {
        public OrderRulesAdapterNode adapterNode;

        public const string URL = "ui://h9nyvs1qv7n04";

        public static OrderRulesMainNode CreateInstance()
        {
            return (OrderRulesMainNode)UIPackage.CreateObject("OrderUI", "OrderRulesMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (OrderRulesAdapterNode)GetChildAt(0);
        }
    }

    public class OrderRulesNode : GComponent
    {
        public GImage bg;
        public GTextField titleLabel;
        public OrderDescNode descNode;
        public GButton adsBtn;

        public const string URL = "ui://h9nyvs1qv7n01";

        public static OrderRulesNode CreateInstance()
        {
            return (OrderRulesNode)UIPackage.CreateObject("OrderUI", "OrderRulesNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            // Child 2 is left unbound, so descNode is index 3 and adsBtn index 4.
            descNode = (OrderDescNode)GetChildAt(3);
            adsBtn = (GButton)GetChildAt(4);
        }
    }

    public class OrderUIBinder
    {
        /// <summary>
        /// Registers all thirteen OrderUI classes against their URLs; each line matches the URL
        /// constant of the class it names. The calls are independent, so their order does not
        /// matter, but all must finish before any OrderUI object is created, including a parent
        /// whose children are these items, or the typed casts in CreateInstance and
        /// ConstructFromXML throw.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qcyoy0", typeof(OrderRewardAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qcyoy1", typeof(OrderRewardCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qcyoy3", typeof(OrderRewardMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qcyoy4", typeof(OrderRewardNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qtzyx7", typeof(OrderDoubleRewardAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qtzyx8", typeof(OrderDoubleRewardNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qtzyx9", typeof(OrderDoubleRewardGetNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qtzyxa", typeof(OrderDoubleRewardShowCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qtzyxc", typeof(OrderDoubleRewardMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qv7n00", typeof(OrderRulesAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qv7n01", typeof(OrderRulesNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qv7n02", typeof(OrderDescNode));
            UIObjectFactory.SetPackageItemExtension("ui://h9nyvs1qv7n04", typeof(OrderRulesMainNode));
        }
    }
}
