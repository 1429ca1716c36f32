/*
 * Owns the martial arts: one MartialData per configured id, built from saved entries where present
 * and from config otherwise. It also holds the summed attack, health, defense and recovery of the
 * unlocked entries. updateValue refreshes the array and the totals, while upgradeMartial and
 * testUpgradeMartialToMax change a level and then re-sum. The totals are read from
 * martialDataList, so updateValue must have run before an upgrade call.
 */
using System.Collections.Generic;
using UnityEngine;

public class MartialDataRoot : UnitSimpleData<MartialConfigRoot>
{
	public Dictionary<int,MartialData> martialDatas { get; private set; }
	public MartialData[] martialDataList { get; private set; }
	public double health { get; private set; }
	public double attack { get; private set; }
	public double defense { get; private set; }
	public double recovery { get; private set; }

	public override void initialize ()
	{
		base.initialize ();
		this.martialDatas = new Dictionary<int, MartialData> ();
	}

	protected override void reloadDataByConfig ()
	{
		base.reloadDataByConfig ();
		loadUserData (null, "list", this.martialDatas, this.config.martialConfigs);
	}

	protected override void reloadDataByData (Dictionary<string, object> parameters)
	{
		base.reloadDataByData (parameters);
		loadUserData (parameters, "list", this.martialDatas, config.martialConfigs);
	}

	protected override void updateValue ()
	{
		base.updateValue ();
		this.martialDataList = DictionaryConvert.getValues (this.martialDatas);
		this.updateMartialProperty ();
	}

	public void upgradeMartial(MartialData martialData){
		martialData.upgradeLevel ();
		this.updateMartialProperty ();
	}

	public void testUpgradeMartialToMax(MartialData martialData){
		martialData.testUpgradeMaxLevel ();
		this.updateMartialProperty ();
	}

	public void updateMartialProperty ()
	{
		// Totals restart from zero on each call, so repeated calls never double count.
		this.attack = 0;
		this.health = 0;
		this.defense = 0;
		this.recovery = 0;
		foreach (MartialData data in this.martialDataList) {
			if (!data.isUnlock) {
				continue;
			}
			this.attack += data.attack;
			this.health += data.health;
			this.defense += data.defense;
			this.recovery += data.recovery;
		}
	}

	public override Dictionary<string, object> toCacheData ()
	{
		// Each entry's toCacheData is called before the base call; the dictionaries it returns are
		// not used here.
		foreach (KeyValuePair<int, MartialData> kvp in this.martialDatas) {
			kvp.Value.toCacheData ();
		}
		return base.toCacheData ();
	}

	/// <summary>
	/// Saved entries whose id has no config are dropped. Every config id missing from the saved
	/// list then gets a fresh entry built from its config. The resulting list is written into
	/// cacheData under the given key.
	/// </summary>
	private void loadUserData (Dictionary<string, object> parameters, string key, Dictionary<int,MartialData> cds, Dictionary<int, MartialConfig> ccs)
	{
		List<object> datas = DictionaryConvert.listValue (parameters, key);
		if (datas != null) {
			foreach (object item in datas) {
				Dictionary<string, object> itemData = ObjectConvert.toDictionary (item);
				int id = DictionaryConvert.intValue (itemData, "id", 0);
				MartialConfig config;
				if (ccs.TryGetValue (id, out config)) {
					MartialData data = new MartialData ();
					data.reloadDataByData (itemData, ccs);
					cds [data.id] = data;
				}
			}
		}
		foreach (KeyValuePair<int, MartialConfig> kvp in ccs) {
			MartialData data;
			if (!cds.TryGetValue (kvp.Key, out data)) {
				data = new MartialData ();
				data.reloadDataByConfig (kvp.Value);
				cds [data.id] = data;
			}
		}
		// The cached list follows the dictionary's enumeration order.
		this.cacheUserData (key, cds);
	}

	public void cacheUserData (string key, Dictionary<int,MartialData> cds)
	{
		List<object> datas = new List<object> ();
		foreach (KeyValuePair<int, MartialData> kvp in cds) {
			datas.Add (kvp.Value.toCacheData ());
		}
		this.cacheData [key] = datas;
	}
}
