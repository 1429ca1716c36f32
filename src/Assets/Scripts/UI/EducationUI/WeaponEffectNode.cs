namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class WeaponEffectNode : GComponent
    {
        public GTextField damageLabel;
        public const string URL = "ui://i5c3g3lsheoatadj7a";

        public static WeaponEffectNode CreateInstance()
        {
            return (WeaponEffectNode)UIPackage.CreateObject("EducationUI", "WeaponEffectNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // damageLabel must be the first child in the package layout for this cast to hold.
            damageLabel = (GTextField)this.GetChildAt(0);
        }
    }
}
