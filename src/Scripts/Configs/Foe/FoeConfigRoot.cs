/*
 * Loads all foe configs keyed by id. While loading, it gathers two lists of class/character pairs:
 * one from each foe's category and character, and one from every bullet that a bomb move or a
 * shoot attack can spawn, in both normal and rage configs. A linear FindIndex check skips
 * duplicates, so each pair appears once, in first-seen order.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeConfigRoot
{
	public Dictionary <int, FoeConfig> configs {
		get;
		private set;
	}

	public List <UnitStackConfig> stackConfigs {
		get;
		private set;
	}

	public List <UnitStackConfig> bulletStackConfigs {
		get;
		private set;
	}

	public FoeConfigRoot (Dictionary <string, object> parameters)
	{
		configs = DictionaryConvert.objectDictValueByDict <FoeConfig> (parameters, "config");
		stackConfigs = new List <UnitStackConfig> ();
		bulletStackConfigs = new List <UnitStackConfig> ();
		foreach (KeyValuePair <int, FoeConfig> kvp in configs) {
			if (stackConfigs.FindIndex (x => x.className == kvp.Value.basic.categoryString && x.character == kvp.Value.basic.characterString) < 0) {
				stackConfigs.Add (new UnitStackConfig (kvp.Value.basic.categoryString, kvp.Value.basic.characterString));
			}

			saveMoveBullet (kvp.Value.moveConfigs);
			saveMoveBullet (kvp.Value.rageMoveConfigs);
			saveAttackBullet (kvp.Value.attackConfigs);
			saveAttackBullet (kvp.Value.rageAttackConfigs);
		}
	}

	/// <summary>
	/// Only bomb moves carry a bullet; other move types fail the cast and add nothing.
	/// </summary>
	private void saveMoveBullet (Dictionary <int, FoeMoveConfig> moveConfigs)
	{
		foreach (KeyValuePair <int, FoeMoveConfig> kvp in moveConfigs) {
			FoeBombMoveConfig bombMoveCon = kvp.Value as FoeBombMoveConfig;
			if (bombMoveCon != null) {
				FoeBombConfig bulletCon = bombMoveCon.bomb;
				if (bulletCon != null && bulletStackConfigs.FindIndex (x => x.className == bulletCon.bulletClass && x.character == bulletCon.character) < 0) {
					bulletStackConfigs.Add (new UnitStackConfig (bulletCon.bulletClass, bulletCon.character));
				}
			}
		}
	}

	/// <summary>
	/// Attack configs are two-level dictionaries. For each shoot attack, both the main bullet and
	/// the dropout bullet are recorded, and each is skipped when null.
	/// </summary>
	private void saveAttackBullet (Dictionary <int, Dictionary <int, FoeAttackConfig>> attackConfigs)
	{
		foreach (KeyValuePair <int, Dictionary <int, FoeAttackConfig>> kvp in attackConfigs) {
			foreach (KeyValuePair <int, FoeAttackConfig> eachKvp in kvp.Value) {
				FoeShootAttackConfig shootAttackCon = eachKvp.Value as FoeShootAttackConfig;
				if (shootAttackCon != null) {
					{
						WeaponBulletConfig bulletCon = shootAttackCon.bullet;
						if (bulletCon != null && bulletStackConfigs.FindIndex (x => x.className == bulletCon.bulletClass && x.character == bulletCon.character) < 0) {
							bulletStackConfigs.Add (new UnitStackConfig (bulletCon.bulletClass, bulletCon.character));
						}
					}

					{
						WeaponBulletConfig bulletCon = shootAttackCon.dropout;
						if (bulletCon != null && bulletStackConfigs.FindIndex (x => x.className == bulletCon.bulletClass && x.character == bulletCon.character) < 0) {
							bulletStackConfigs.Add (new UnitStackConfig (bulletCon.bulletClass, bulletCon.character));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown id; GroupData looks foes up by their absolute id.
	/// </summary>
	public FoeConfig getEnemyConfig (int enemyId)
	{
		return DictionaryConvert.objectValue <int, FoeConfig> (configs, enemyId, null);
	}
}
