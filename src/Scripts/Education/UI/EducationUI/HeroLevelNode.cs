/*
 * Shows a hero's level as a FairyGUI progress bar, with a level label and the user's avatar.
 * Reload binds a HeroData, subscribes to its level-change event and to the education data's avatar
 * event, then draws both once. OnDestroy runs from Dispose and at the start of each Reload, and
 * detaches those handlers so the node never listens to two heroes.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace EducationUI
{
	public class HeroLevelNode : GProgressBar
	{
		public Controller page;
		public GImage bg;
		public GButton avatarNode;
		public GTextField levelLabel;

		public HeroData heroData { get; private set; }

		public const string URL = "ui://i5c3g3lsoss5tadj4v";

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
			if (heroData == null)
			{
				return;
			}
			heroData.changeLevelEvent -= ReloadLevel;
			if (heroData.educationData != null)
			{
				heroData.educationData.modifiedUserAvatar -= modifiedUserAvatar;
			}
			heroData = null;
		}

		public void Reload(HeroData heroData)
		{
			OnDestroy();
			this.heroData = heroData;
			this.heroData.changeLevelEvent -= ReloadLevel;
			this.heroData.changeLevelEvent += ReloadLevel;

			this.heroData.educationData.modifiedUserAvatar -= modifiedUserAvatar;
			this.heroData.educationData.modifiedUserAvatar += modifiedUserAvatar;

			// Draws the current level right away instead of waiting for the next change event.
			ReloadLevel(this.heroData.level, this.heroData.exp, true);
		    modifiedUserAvatar();
		}

		public void ReloadLevel(int level, int exp, bool reset)
		{
			// The label and the config lookup both read heroData.level; only exp comes from the
			// arguments.
			levelLabel.text = string.Format(Common.LocalizedStringForKey("LV.{0}"), heroData.level);
			if (heroData.educationData.chapterData == null)
			{
				// With no chapter data the bar shows as full.
				value = 100;
				return;
			}
			ChapterLevelConfig levelConfig = heroData.educationData.chapterData.getLevelConfig(heroData.level);
			// Fill is exp as a percentage of the level's required exp. For example, exp 30 of 120
			// gives 25. A missing level config shows as full.
			value = (levelConfig == null ? 100 : 1f * exp / levelConfig.exp * 100);
		}

		private void modifiedUserAvatar()
		{
		    CommonUI.AvatarNode avatarNode = this.avatarNode as CommonUI.AvatarNode;
		    avatarNode.reload(ObjectConvert.toInt(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.avatar));
		}

		public static HeroLevelNode CreateInstance()
		{
			return (HeroLevelNode)UIPackage.CreateObject("EducationUI", "HeroLevelNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			page = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
			avatarNode = (GButton)GetChildAt(2);
			levelLabel = (GTextField)GetChildAt(3);
		}
	}
}
