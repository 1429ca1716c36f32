/*
 * Shows a weapon or AccInstanceData icon in a FairyGUI component. ConstructFromXML binds two
 * controllers and four children by index; reload or reloadAcc then stores the source, sets the
 * icon loader's URL and picks the page controller's index from the data.
 */
using FairyGUI;

namespace EducationUI
{
    public class WeaponIconNode : GComponent
    {
        public Controller page;
        public Controller grayStatus;
        public GLoader bg;
        public GLoader iconNode;
        public GLoader rankNode;
        public GTextField rankLabel;
        public const string URL = "ui://i5c3g3lsmlvltadj6h";

        public WeaponConfig weaponConfig { get; private set; }
        public AccInstanceData accInstanceData { get; private set; }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Runs after base construction, so the child fields bound in ConstructFromXML are
            // already set.
            Awake();
        }


        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {

        }

        private void OnDestroy()
        {

        }

        public void reload(WeaponConfig weaponConfig)
        {
            this.weaponConfig = weaponConfig;
            iconNode.url = this.weaponConfig.objectConfig.Url;
            // The weapon type is used directly as the page index, so type values must follow the
            // controller's page order.
            page.selectedIndex = this.weaponConfig.type;
        }
        public void reloadAcc(AccInstanceData acc)
        {
            this.accInstanceData = acc;
            iconNode.url = this.accInstanceData.config.url;
            // Here the config id serves as the page index.
            page.selectedIndex = this.accInstanceData.config.config.id;
        }
        public static WeaponIconNode CreateInstance()
        {
            // The cast throws if the created package object is not a WeaponIconNode.
            return (WeaponIconNode)UIPackage.CreateObject("EducationUI", "WeaponIconNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // These indices follow the package layout's order; reordering controllers or children
            // there breaks these bindings and casts.
            page = GetControllerAt(0);
            grayStatus = GetControllerAt(1);
            bg = (GLoader)GetChildAt(0);
            iconNode = (GLoader)GetChildAt(1);
            rankNode = (GLoader)GetChildAt(2);
            rankLabel = (GTextField)GetChildAt(3);
        }
    }
}
