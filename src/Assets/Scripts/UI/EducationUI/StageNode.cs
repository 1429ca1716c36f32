/*
 * Binds the EducationUI StageNode component. Its eleven children are taken by fixed index into
 * typed fields: a SceneBgNode, a graph, eight plain GComponent containers and a GroundNode.
 * Callers add scene objects to the containers through these fields.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class StageNode : GComponent
    {
        public SceneBgNode bgNode;
        public GGraph colorBg;
        public GComponent downLayer;
        public GComponent enemyLayer;
        public GComponent heroLayer;
        public GComponent bulletLayer;
        public GComponent effectLayer;
        public GComponent numberLayer;
        public GComponent effectUINode;
        public GroundNode groundNode;
        public GComponent petLayer;
        public const string URL = "ui://i5c3g3lsoss5tadj46";

        public static StageNode CreateInstance()
        {
            return (StageNode)UIPackage.CreateObject("EducationUI", "StageNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // The SceneBgNode and GroundNode casts succeed only if the package creates those
            // classes for children 0 and 9.
            bgNode = (SceneBgNode)this.GetChildAt(0);
            colorBg = (GGraph)this.GetChildAt(1);
            // Later children in FairyGUI draw above earlier ones, so these indices also fix
            // stacking. For example, petLayer at 10 draws above groundNode at 9, which draws above
            // the layers at 2 to 8.
            downLayer = (GComponent)this.GetChildAt(2);
            enemyLayer = (GComponent)this.GetChildAt(3);
            heroLayer = (GComponent)this.GetChildAt(4);
            bulletLayer = (GComponent)this.GetChildAt(5);
            effectLayer = (GComponent)this.GetChildAt(6);
            numberLayer = (GComponent)this.GetChildAt(7);
            effectUINode = (GComponent)this.GetChildAt(8);
            groundNode = (GroundNode)this.GetChildAt(9);
            petLayer = (GComponent)this.GetChildAt(10);
        }
    }
}
