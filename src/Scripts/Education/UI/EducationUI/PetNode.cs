/*
 * Shows a pet as a looping Spine skeleton inside a graph child. Reload builds the skeleton from
 * the pet id in the weapon instance's config and starts its hold animation. Dispose detaches the
 * skeleton from the graph.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
    public class PetNode : GComponent
    {
        public GGraph graph;

        public WeaponInstanceData petData { get; private set; }
        public Spine.Unity.SkeletonAnimation sa { get; private set; }

        public const string URL = "ui://i5c3g3lscsj3tadjbl";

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
        }

        private void OnDestroy()
        {
            // Releases the native skeleton object hosted by the graph.
            graph.SetNativeObject(null);
            graph = null;
        }

        public void Reload(WeaponInstanceData petData)
        {
            this.petData = petData;

            // The skeleton name is pet followed by the id; for example, id 3 loads pet3.
            string animationName = "pet" + petData.config.pet.id;
            sa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(animationName, 1.0f, this.graph);
            sa.setAnimation("hold", true, 0, 0);
        }

        public void SetDirection(float scale)
        {
            // A negative scale mirrors the pet horizontally.
            this.SetScale(scale, 1.0f);
        }

        public static PetNode CreateInstance()
        {
            return (PetNode)UIPackage.CreateObject("EducationUI", "PetNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            graph = (GGraph)GetChildAt(0);
        }
    }
}
