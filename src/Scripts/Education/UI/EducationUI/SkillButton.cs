/*
 * Shows a hero's skill charge as a button with a progress child, visible only while the hero's
 * skill is active. Reload moves its subscription to the new hero's skill status event, hides the
 * button and replays the current status.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class SkillButton : GComponent
	{
		public SkillProgressNode progressNode;
		public const string URL = "ui://i5c3g3lsgngjtadj5c";

		public HeroData heroData { get; private set; }

        public int skillCount { get; private set; }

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
            if (heroData != null)
                heroData.skillStatusChangedEvent -= ReloadSkillCount;
            heroData = null;
        }

        public void Reload(HeroData heroData)
        {
            if (this.heroData != null)
                this.heroData.skillStatusChangedEvent -= ReloadSkillCount;
            this.heroData = heroData;
            this.heroData.skillStatusChangedEvent += ReloadSkillCount;

            this.progressNode.value = 0;
            // Hiding first makes the following call capture the starting count as the full amount.
            visible = false;
            ReloadSkillCount(this.heroData.skill, this.heroData.skillCount);
        }

        public void ReloadSkillCount(bool skill, int skillCount)
        {
            // On the change from hidden to shown, the incoming count is stored as the denominator,
            // and later updates show progress against it. For example, a start of 5 and then 2
            // gives 40. Any count above zero selects the full page.
            if (visible == false && skill == true)
            {
                this.skillCount = skillCount;
            }

            visible = skill;
            progressNode.value = skillCount / (float)this.skillCount * 100;
            progressNode.page.selectedPage = (skillCount > 0) ? "full" : "normal";
        }

        public static SkillButton CreateInstance()
		{
			return (SkillButton)UIPackage.CreateObject("EducationUI", "SkillButton");
		}

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            progressNode = (SkillProgressNode)GetChildAt(0);
        }
	}
}
