/*
 * Shows a weapon chip icon whose controller page follows the weapon type. Tapping the icon opens
 * an info window for the bound config. Reload stores the config and sets the icon URL and page.
 * The click handler added in Awake reads whatever config Reload last stored.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class WeaponChipIconNode : GComponent
    {
        public Controller page;
        public Controller grayStatus;
        public GLoader bg;
        public GLoader iconNode;
        public GLoader rankNode;
        public GTextField rankLabel;
        public const string URL = "ui://i5c3g3lsj34btadjbg";

        public WeaponConfig weaponConfig { get; private set; }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            this.iconNode.onClick.Add(infoBtnEvent);
        }

        private void OnDestroy()
        {
        }

        public void Reload(WeaponConfig weaponConfig)
        {
            this.weaponConfig = weaponConfig;
            this.iconNode.url = this.weaponConfig.objectConfig.Url;
            // The weapon type is used directly as the page index, so type values must match the
            // component's page order.
            this.page.selectedIndex = this.weaponConfig.type;
        }

        private void infoBtnEvent()
        {
            // Passes the stored config, so Reload must have run before the icon is tapped.
            WeaponChipInfoWindow window = new WeaponChipInfoWindow(weaponConfig);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        public static WeaponChipIconNode CreateInstance()
        {
            return (WeaponChipIconNode)UIPackage.CreateObject("EducationUI", "WeaponChipIconNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            grayStatus = GetControllerAt(1);
            bg = (GLoader)GetChildAt(0);
            iconNode = (GLoader)GetChildAt(1);
            rankNode = (GLoader)GetChildAt(2);
            rankLabel = (GTextField)GetChildAt(3);
        }
    }
}
