/*
 * Exposes one martial art's level state and its four stat bonuses, all read from the effect data
 * of the "effect" value entry, and builds display text for them. A level above zero counts as
 * unlocked. The per-stat text properties go through ShowText, while showInfoText and
 * showUpgradeText build one multi-line text through showInfoTextEvent. Both pick a localized
 * format for each stat and round values up.
 */
using System.Collections.Generic;
using UnityEngine;

public class MartialData : UnitData<MartialConfig>
{
	public override UnitValueType[] types { get { return MartialConfig.Types; } }

	public MartialEffectValueConfig effectConfig { get { return (MartialEffectValueConfig)this.config.values ["effect"]; } }

	public bool isMaxLevel {
		get {
			return this.effectData.isMaxLevel;
		}
	}

	public int level { get { return this.effectData.level; } }

	/// <summary>
	/// Level 0 means locked; MartialDataRoot skips locked entries when it sums stats.
	/// </summary>
	public bool isUnlock {
		get {
			return this.level > 0;
		}
	}

	public double cost { get { return this.effectData.cost; } }

	/// <summary>
	/// These stat getters expect each of the four effect keys to be present in effects.
	/// </summary>
	public double attack { get { return this.effectData.effects ["attack"]; } }

	public double defense { get { return this.effectData.effects ["defense"]; } }

	public double recovery { get { return this.effectData.effects ["recovery"]; } }

	public double health { get { return this.effectData.effects ["health"]; } }

	public string attackShowUpgradeText { get { return this.ShowText ("attack", true); } }
	public string defenseShowUpgradeText { get { return this.ShowText ("defense", true); } }
	public string recoveryShowUpgradeText { get { return this.ShowText ("recovery", true); } }
	public string healthShowUpgradeText { get { return this.ShowText ("health", true); } }
	public string attackShowText { get { return this.ShowText ("attack", false); } }
	public string defenseShowText { get { return this.ShowText ("defense", false); } }
	public string recoveryShowText { get { return this.ShowText ("recovery", false); } }
	public string healthShowText { get { return this.ShowText ("health", false); } }

	public string showUpgradeText { get { return this.showInfoTextEvent(true); } }

	public string showInfoText { get { return this.showInfoTextEvent (false); } }

	public void upgradeLevel (int lv = 1)
	{
		this.effectData.upgradeLevel (lv);
	}

	public void testUpgradeMaxLevel ()
	{
		this.effectData.upgradeLevel (this.effectData.config.maxLevel);
	}

	public void testResetLevel ()
	{
		// Steps the level by the negative of the current level, aiming it at 0.
		this.effectData.testUpgradeLevel (-this.effectData.level);
	}

	/// <summary>
	/// Joins one line per nonzero effect. Passing true adds the first extra value after the arrow
	/// on each line.
	/// </summary>
	public string showInfoTextEvent (bool upgrade)
	{
		string resultText = string.Empty;
		int showCount = 0;
		foreach (KeyValuePair<string, double> effect in this.effectData.effects) {
			// A locked entry previews its next-level value instead of its current one, so the text
			// still shows what unlocking gives.
			double value = this.isUnlock ? effect.Value : this.effectData.nextEffects [effect.Key];
			// Skipped zero values do not count toward showCount, so they produce no separator
			// line.
			if (Mathd.isZero (value)) {
				continue;
			}
			double firstValue = this.effectData.config.effects [effect.Key].firstExtraValue;
			string format = string.Empty;
			if (effect.Key == "attack") {
				if(upgrade)
				{
					format = Common.LocalizedStringForKey ("攻击力: +{0} (↑+{1})", true);
				} else {
					format = Common.LocalizedStringForKey ("攻击力: +{0}", true);
				}
			} else if (effect.Key == "defense") {
				if(upgrade)
				{
					format = Common.LocalizedStringForKey ("减伤: +{0} (↑+{1})", true);
				}else
				{
					format = Common.LocalizedStringForKey ("减伤: +{0}", true);
				}
			} else if (effect.Key == "recovery") {
				if(upgrade)
				{
					format = Common.LocalizedStringForKey ("恢复生命: +{0} (↑+{1})", true);
				}else{
					format = Common.LocalizedStringForKey ("恢复生命: +{0}", true);
				}
			} else if (effect.Key == "health") {
				if(upgrade)
				{
					format = Common.LocalizedStringForKey ("血量: +{0} (↑+{1})", true);
				}else{
					format = Common.LocalizedStringForKey ("血量: +{0}", true);
				}
			}
			// The separator goes before every line except the first.
			if (showCount > 0) {
				resultText += "\n";
			}
			if (upgrade) {
				// Both numbers are rounded up: an effect of 12.3 with a first extra value of 0.4
				// shows as 13 and 1.
				resultText += string.Format (format, Mathd.Ceil (value), Mathd.Ceil (firstValue));
			} else {
				resultText += string.Format (format, Mathd.Ceil (value));
			}
			showCount++;
		}
		return resultText;
	}

	public string ShowText (string type, bool upgrade)
	{
		// Unlike showInfoTextEvent, this always uses the current value, even while locked, and
		// does not skip zero.
		double value = this.effectData.effects [type];
		double firstValue = this.effectData.config.effects [type].firstExtraValue;

		string format = string.Empty;
		if (type == "attack") {
			if(upgrade)
			{
				format = Common.LocalizedStringForKey ("攻击力: +{0} (↑+{1})", true);
			} else {
				format = Common.LocalizedStringForKey ("攻击力: +{0}", true);
			}
		} else if (type == "defense") {
			if(upgrade)
			{
				format = Common.LocalizedStringForKey ("减伤: +{0} (↑+{1})", true);
			}else
			{
				format = Common.LocalizedStringForKey ("减伤: +{0}", true);
			}
		} else if (type == "recovery") {
			if(upgrade)
			{
				format = Common.LocalizedStringForKey ("恢复生命: +{0} (↑+{1})", true);
			}else{
				format = Common.LocalizedStringForKey ("恢复生命: +{0}", true);
			}
		} else if (type == "health") {
			if(upgrade)
			{
				format = Common.LocalizedStringForKey ("血量: +{0} (↑+{1})", true);
			}else{
				format = Common.LocalizedStringForKey ("血量: +{0}", true);
			}
		}
		if (upgrade) {
			return string.Format (format, Mathd.Ceil (value), Mathd.Ceil (firstValue));
		}
		return string.Format (format, Mathd.Ceil (value));
	}
}
