/*
 * Builds the mission table from the "mission" list, and a two-level drop table (chapter, then drop
 * id, then drop config) from the "drop" dictionary.
 */
using System.Collections.Generic;

public class MissionConfigRoot
{
	public Dictionary<int,MissionConfig>missions {
		get;
		private set;
	}

	public Dictionary<int,Dictionary<int,MissionDropConfig>>drops {
		get;
		private set;
	}

	public MissionConfigRoot ()
	{
	}

	public MissionConfigRoot (Dictionary<string, object> parameters)
	{
		this.missions = DictionaryConvert.objectDictValueByList<MissionConfig> (parameters, "mission");
		this.drops = new Dictionary<int, Dictionary<int, MissionDropConfig>> ();
		// The config must contain "drop", because the dictionary indexer throws when the key is
		// missing. Non-numeric chapter keys map to 0.
		Dictionary<string, object> dropDictionary = ObjectConvert.toDictionary (parameters ["drop"]);
		foreach (KeyValuePair<string, object> keyValuePair in dropDictionary) {
			this.drops [ObjectConvert.toInt (keyValuePair.Key, 0)] = DictionaryConvert.objectDictValueByList<MissionDropConfig> (dropDictionary, keyValuePair.Key);
		}
	}

	public MissionDropConfig getDropConfig (int chapter,int dropId)
	{
		Dictionary<int,MissionDropConfig> dropsDictionary = null;
		// An unknown chapter or drop id gives null.
		if (!this.drops.TryGetValue (chapter, out dropsDictionary)) {
			return null;
		}
		return DictionaryConvert.objectValue (dropsDictionary, dropId, (MissionDropConfig)null);
	}
}
