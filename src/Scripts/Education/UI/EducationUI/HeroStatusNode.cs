/*
 * Shows a hero's health as a progress bar with a current/max count label. Reload drops the
 * handlers of any previous hero, subscribes to the new hero's health and energy events, and draws
 * the current values. Dispose detaches the handlers.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class HeroStatusNode : GProgressBar
    {
        public GTextField countLabel;

        public HeroData heroData { get; private set; }

        public const string URL = "ui://i5c3g3lsoss5tadj4t";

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
			{
				heroData.changeHealthEvent -= ReloadHealth;
				heroData.changeEnergyEvent -= ReloadEnergy;
			}
			heroData = null;
		}

		public void Reload(HeroData heroData)
		{
			// Unsubscribes from the previously bound hero, if there is one, before switching.
			OnDestroy();
			this.heroData = heroData;
			this.heroData.changeHealthEvent -= ReloadHealth;
			this.heroData.changeEnergyEvent -= ReloadEnergy;

			this.heroData.changeHealthEvent += ReloadHealth;
			this.heroData.changeEnergyEvent += ReloadEnergy;

			ReloadHealth(this.heroData.health);
			ReloadEnergy(this.heroData.energy);
		}

	    public void ReloadHealth(double health)
	    {
	        // The label formats both values through ObjectConvert.toMPLString. Fill is health as a
	        // percentage of maxHealth; for example, 50 of 200 gives 25.
	        countLabel.text = string.Format("{0}/{1}", ObjectConvert.toMPLString(health), ObjectConvert.toMPLString(heroData.maxHealth));
	        this.value = health / heroData.maxHealth * 100;
        }

	    public void ReloadEnergy(float energy)
	    {
	    }

        public static HeroStatusNode CreateInstance()
        {
            return (HeroStatusNode)UIPackage.CreateObject("EducationUI", "HeroStatusNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            countLabel = (GTextField)GetChildAt(3);
        }
    }
}
