/*
 * Binds the FairyGUI test package to C# classes. Each class has a CreateInstance that casts the
 * object built from the package. Each ConstructFromXML assigns controllers and children by their
 * index in the package layout. TestUIBinder.BindAll registers the URLs with the object factory, so
 * creation returns these subclasses and the casts hold.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TestUI
{
    /// <summary>
    /// Plain holder for a range from min to max together with a count.
    /// </summary>
    internal class TestRankObject
    {
        public float min;
        public float max;
        public int count;
    }

    /// <summary>
    /// A label with a single controller, bound at index 0.
    /// </summary>
    public class Component2 : GLabel
    {
        public Controller status;

        public const string URL = "ui://szy81fhdneaym";

        /// <summary>
        /// The cast succeeds only after TestUIBinder.BindAll has registered Component2's URL.
        /// </summary>
        public static Component2 CreateInstance()
        {
            return (Component2)UIPackage.CreateObject("TestUI", "Component2");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
        }
    }

    /// <summary>
    /// Holds a back button and a clipping list, bound at children 0 and 1.
    /// </summary>
    public class TestAdapterNode : GComponent
    {
        public GButton backButton;
        /// <summary>
        /// Cast to TestListClippingNode, which holds only because that type's URL is also
        /// registered in BindAll.
        /// </summary>
        public TestListClippingNode clippingNode;

        public const string URL = "ui://szy81fhdsq6i2";

        public static TestAdapterNode CreateInstance()
        {
            return (TestAdapterNode)UIPackage.CreateObject("TestUI", "TestAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            backButton = (GButton)GetChildAt(0);
            clippingNode = (TestListClippingNode)GetChildAt(1);
        }
    }

    /// <summary>
    /// A background graph with an adapter node above it, at children 0 and 1. TestBookNode uses the
    /// same layout.
    /// </summary>
    public class TestAdventureNode : GComponent
    {
        public GGraph background;
        public TestMAdapterNode adapterNode;

        public const string URL = "ui://szy81fhdixgdn";

        public static TestAdventureNode CreateInstance()
        {
            return (TestAdventureNode)UIPackage.CreateObject("TestUI", "TestAdventureNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            background = (GGraph)GetChildAt(0);
            adapterNode = (TestMAdapterNode)GetChildAt(1);
        }
    }

    /// <summary>
    /// Child 1 is kept as a plain GComponent and child 2 as a graph, so neither needs a registered
    /// subclass.
    /// </summary>
    public class TestassssNode : GComponent
    {
        public GList list;
        public GComponent testNode;
        public GGraph adapterNode;

        public const string URL = "ui://szy81fhdneayj";

        public static TestassssNode CreateInstance()
        {
            return (TestassssNode)UIPackage.CreateObject("TestUI", "TestassssNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            list = (GList)GetChildAt(0);
            testNode = (GComponent)GetChildAt(1);
            adapterNode = (GGraph)GetChildAt(2);
        }
    }

    public class TestBookNode : GComponent
    {
        public GGraph background;
        public TestMAdapterNode adapterNode;

        public const string URL = "ui://szy81fhdq3k6o";

        public static TestBookNode CreateInstance()
        {
            return (TestBookNode)UIPackage.CreateObject("TestUI", "TestBookNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            background = (GGraph)GetChildAt(0);
            adapterNode = (TestMAdapterNode)GetChildAt(1);
        }
    }

    /// <summary>
    /// A button whose child 0 is an image.
    /// </summary>
    public class TestCellNode : GButton
    {
        public GImage bg;

        public const string URL = "ui://szy81fhdojsc1";

        public static TestCellNode CreateInstance()
        {
            return (TestCellNode)UIPackage.CreateObject("TestUI", "TestCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
        }
    }

    public class TestClippingCellNode : GComponent
    {
        public GGraph background;
        public GGraph graph;

        public const string URL = "ui://szy81fhdwjnxe";

        public static TestClippingCellNode CreateInstance()
        {
            return (TestClippingCellNode)UIPackage.CreateObject("TestUI", "TestClippingCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            background = (GGraph)GetChildAt(0);
            graph = (GGraph)GetChildAt(1);
        }
    }

    /// <summary>
    /// A background, a list and a mask graph, at children 0, 1 and 2 in that order.
    /// </summary>
    public class TestListClippingNode : GComponent
    {
        public GGraph background;
        public GList list;
        public GGraph maskGraph;

        public const string URL = "ui://szy81fhdwjnxd";

        public static TestListClippingNode CreateInstance()
        {
            return (TestListClippingNode)UIPackage.CreateObject("TestUI", "TestListClippingNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            background = (GGraph)GetChildAt(0);
            list = (GList)GetChildAt(1);
            maskGraph = (GGraph)GetChildAt(2);
        }
    }

    /// <summary>
    /// Close button, list and version label, bound by position. Reordering them in the package
    /// breaks these casts.
    /// </summary>
    public class TestMAdapterNode : GComponent
    {
        public GButton closeButton;
        public GList list;
        public GTextField versionLabel;

        public const string URL = "ui://szy81fhdojsc0";

        public static TestMAdapterNode CreateInstance()
        {
            return (TestMAdapterNode)UIPackage.CreateObject("TestUI", "TestMAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            closeButton = (GButton)GetChildAt(0);
            list = (GList)GetChildAt(1);
            versionLabel = (GTextField)GetChildAt(2);
        }
    }


    public class TestUIBinder
    {
        /// <summary>
        /// Must run before any test-package object is created. Two entries use literal URLs rather
        /// than URL constants.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(TestAdventureNode.URL, typeof(TestAdventureNode));
            UIObjectFactory.SetPackageItemExtension(TestassssNode.URL, typeof(TestassssNode));
            UIObjectFactory.SetPackageItemExtension(Component2.URL, typeof(Component2));
            UIObjectFactory.SetPackageItemExtension(TestMAdapterNode.URL, typeof(TestMAdapterNode));
            UIObjectFactory.SetPackageItemExtension(TestCellNode.URL, typeof(TestCellNode));
            UIObjectFactory.SetPackageItemExtension(TestBookNode.URL, typeof(TestBookNode));
            UIObjectFactory.SetPackageItemExtension("ui://szy81fhdqqb0f", typeof(TestMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://szy81fhdqqb0g", typeof(TestNode));
            UIObjectFactory.SetPackageItemExtension(TestAdapterNode.URL, typeof(TestAdapterNode));
            UIObjectFactory.SetPackageItemExtension(TestListClippingNode.URL, typeof(TestListClippingNode));
            UIObjectFactory.SetPackageItemExtension(TestClippingCellNode.URL, typeof(TestClippingCellNode));
        }
    }

}
