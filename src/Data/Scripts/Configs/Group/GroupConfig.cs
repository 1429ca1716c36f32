/*
 * Builds one enemy group's spawn schedule from a parsed config dictionary: a list of batches of
 * foe ids, plus the delays between batches. The totals are derived from that data. The id comes
 * from the entry key. Foe ids may be negative, so every config lookup uses the absolute value.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupConfig : NSConfigObject
{
	public List <List <int>> enemyGroups {
		get;
		private set;
	}

	public List <float> intervals {
		get;
		private set;
	}

	public int totalEnemyCount {
		get {
			int totalCount = 0;
			foreach (List <int> eachGroup in enemyGroups) {
				totalCount += eachGroup.Count;
			}
			return totalCount;
		}
	}

	/// <summary>
	/// Estimates the hits needed to clear the group. Each foe adds ceil(foe health / hero attack),
	/// so health 250 against attack 100 adds 3.
	/// </summary>
	public double totalAttackCount {
		get {
			double totalCount = 0d;
			HeroConfig heroConfig = DataHandler <HeroDataHandler>.Instance.dataRoot.getHeroConfig ();
			foreach (List <int> eachGroup in enemyGroups) {
				foreach (int eachId in eachGroup) {
					FoeConfig foeConfig = DataHandler <FoeDataHandler>.Instance.configRoot.getEnemyConfig (Mathf.Abs (eachId));
					totalCount += Mathd.Ceil (foeConfig.basic.health / heroConfig.attack);
				}
			}
			return totalCount;
		}
	}

	public override void initialize (string key, Dictionary <string, object> parameters)
	{
		base.initialize (key, parameters);
		id = ObjectConvert.toInt (key, 0);
		enemyGroups = new List <List <int>> ();
		List <object> groups = DictionaryConvert.listValue (parameters, "enemy");
		if (groups != null) {
			foreach (object each in groups) {
				List <int> group = new List <int> ();
				enemyGroups.Add (group);
				// Each "enemy" entry is either a list of ids forming one batch or a single id that
				// becomes a batch of one.
				List <object> list = ObjectConvert.toList (each);
				if (list == null) {
					group.Add (ObjectConvert.toInt (each, 0));
				} else {
					foreach (object eachEach in list) {
						group.Add (ObjectConvert.toInt (eachEach, 0));
					}
				}
			}
		}
		intervals = DictionaryConvert.floatListValue (parameters, "interval");
		// When "interval" holds a single number instead of a list, that number becomes the only
		// entry. This keeps intervals non-empty for the clamp in GroupData.interval.
		if (intervals.Count == 0) {
			intervals.Add (DictionaryConvert.floatValue (parameters, "interval", 0));
		}
	}
}
