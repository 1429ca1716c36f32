/*
 * Typed bindings for the SettingUI FairyGUI package. SettingMainNode holds SettingAdapterNode,
 * which holds a full-screen button, the SettingNode panel and a close button; the panel exposes a
 * language label, a support button, three ONOFFComboBoxButton fields, a QQNode, avatar buttons, a
 * user name button and an ID button. SettingUIBinder.BindAll registers these and other SettingUI
 * items and must run before any of them is created, because the panel's field casts need the
 * registered classes.
 */
namespace SettingUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class SettingAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public SettingNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://oo5yv8k9otbn1p";

        public static SettingAdapterNode CreateInstance()
        {
            return (SettingAdapterNode)UIPackage.CreateObject("SettingUI", "SettingAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 is drawn lowest, under the panel and the close button.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (SettingNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }

    public class SettingMainNode : GComponent
    {
        public SettingAdapterNode adapterNode;

        public const string URL = "ui://oo5yv8k9otbn1r";

        public static SettingMainNode CreateInstance()
        {
            return (SettingMainNode)UIPackage.CreateObject("SettingUI", "SettingMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (SettingAdapterNode)GetChildAt(0);
        }
    }

    public class SettingNode : GComponent
    {
        public GImage bg;
        public GTextField languageLabel;
        public SupportButton supportBtn;
        public ONOFFComboBoxButton vibrationBtn;
        public ONOFFComboBoxButton soundBtn;
        public ONOFFComboBoxButton musicBtn;
        public QQNode qqLabel;
        public GButton avatarIcon;
        public UserNameNode userNameBtn;
        public GButton avatarBtn;
        public GButton idNode;

        public const string URL = "ui://oo5yv8k9otbn17";

        public static SettingNode CreateInstance()
        {
            return (SettingNode)UIPackage.CreateObject("SettingUI", "SettingNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            languageLabel = (GTextField)GetChildAt(1);
            // Children 2 and 3 are unbound, so supportBtn is index 4.
            supportBtn = (SupportButton)GetChildAt(4);
            // The three combo box buttons share one class; only their positions 5, 6 and 7 tell
            // vibration, sound and music apart, so swapping them in the editor swaps the settings
            // without any error.
            vibrationBtn = (ONOFFComboBoxButton)GetChildAt(5);
            soundBtn = (ONOFFComboBoxButton)GetChildAt(6);
            musicBtn = (ONOFFComboBoxButton)GetChildAt(7);
            qqLabel = (QQNode)GetChildAt(8);
            avatarIcon = (GButton)GetChildAt(9);
            // Child 10 is unbound; the user name button is index 11.
            userNameBtn = (UserNameNode)GetChildAt(11);
            avatarBtn = (GButton)GetChildAt(12);
            idNode = (GButton)GetChildAt(13);
        }
    }

    public class SettingUIBinder
    {
        /// <summary>
        /// Registers thirteen classes, covering the custom types the SettingNode casts need
        /// (SupportButton, ONOFFComboBoxButton, QQNode, UserNameNode) as well as other SettingUI
        /// windows; each call is independent, so what matters is that all run before creation.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9dt331x", typeof(SupportButton));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9l3ze21", typeof(QQNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn10", typeof(UserNameNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn13", typeof(ModifiedNameAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn16", typeof(ModifiedNameMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn17", typeof(SettingNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn1n", typeof(ONOFFComboBoxButton));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn1p", typeof(SettingAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbn1r", typeof(SettingMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9otbns", typeof(ModifiedNameNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9p4hx1t", typeof(ModifiedAvatarAdapterNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9p4hx1u", typeof(ModifiedAvatarMainNode));
            UIObjectFactory.SetPackageItemExtension("ui://oo5yv8k9p4hx1v", typeof(ModifiedAvatarNode));
        }
    }

    public class SupportButton : GButton
    {
        public GImage bg;

        public const string URL = "ui://oo5yv8k9dt331x";

        public static SupportButton CreateInstance()
        {
            return (SupportButton)UIPackage.CreateObject("SettingUI", "SupportButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
        }
    }

    public class UserNameNode : GButton
    {
        public GTextInput userNameLabel;

        public const string URL = "ui://oo5yv8k9otbn10";

        public static UserNameNode CreateInstance()
        {
            return (UserNameNode)UIPackage.CreateObject("SettingUI", "UserNameNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children 0 and 1 are unbound; the text input is child 2 and must be a GTextInput for
            // this cast to hold.
            userNameLabel = (GTextInput)GetChildAt(2);
        }
    }
}
