/*
 * Turns loosely typed dictionaries into travel configuration objects. TravelConfigRoot reads the
 * "config" list and builds one TravelConfig per entry, and each TravelConfig pulls its adventures
 * from a second dictionary keyed by its own id as a string. Entries are stored in dictionaries
 * keyed by id, so a later entry with the same id replaces an earlier one. The lists exposed
 * alongside are the dictionary values sorted by ascending id.
 */
using System;
using System.Collections.Generic;

public class TravelConfigRoot {

	/// <summary>
	/// Filled only by the parameterized constructor. The parameterless one leaves this field and
	/// travelConfigList null.
	/// </summary>
	public Dictionary<int, TravelConfig> travelConfigs;

	public List<TravelConfig> travelConfigList{ get; private set; }

	public TravelConfigRoot() {}

	public TravelConfigRoot(Dictionary<string, object> config, Dictionary<string, object> travelAdventureConfig) {
		travelConfigs = new Dictionary<int, TravelConfig>();
		var configList = DictionaryConvert.listValue(config, "config");
		// When listValue yields null, no configs are built and the dictionary stays empty.
		if (configList != null)
		{
			foreach (var item in configList)
			{
				TravelConfig travelConfig = new TravelConfig(ObjectConvert.toDictionary(item), travelAdventureConfig);
				travelConfigs[travelConfig.id] = travelConfig;
			}
		}
		
		travelConfigList = DictionaryConvert.getValuesList<int, TravelConfig>(travelConfigs);
		// Orders by id, so ids 7, 2 and 5 come out as 2, 5 and 7.
		travelConfigList.Sort((TravelConfig x, TravelConfig y) => x.id.CompareTo(y.id));
	}
}

public class TravelConfig {
	public int id {private set; get; }
	public string title {private set; get; }
	public string desc {private set; get; }
	public int rewardId {private set; get; }
	public int cooldown {private set; get; }
	public int adventureMaxCount {private set; get; }
	public int unlockChapterId {private set; get; }
	public int adventureCooldown {private set; get; }
	public int triggerAdventureCount {private set; get; }

	public List<TravelAdventureConfig> adventureList { private set; get; }
	public Dictionary<int, TravelAdventureConfig> adventures { private set; get; }
	public TravelConfig() {}

	public TravelConfig(Dictionary<string, object> config, Dictionary<string, object> adventureConfig) {
		// Missing numeric keys default to 0, and an id of 0 looks up its adventures under the key
		// "0".
		id = DictionaryConvert.intValue(config, "id", 0);
		title = DictionaryConvert.stringValue(config, "title");
		desc = DictionaryConvert.stringValue(config, "desc");
		rewardId = DictionaryConvert.intValue(config, "rewardId", 0);
		cooldown = DictionaryConvert.intValue(config, "cooldown", 0);
		unlockChapterId = DictionaryConvert.intValue(config, "unlockChapterId", 0);
		adventureMaxCount = DictionaryConvert.intValue(config, "adventureMaxCount", 0);
		adventureCooldown = DictionaryConvert.intValue(config, "adventureCooldown", 0);
		triggerAdventureCount = DictionaryConvert.intValue(config, "triggerAdventureCount", 0);

		adventures = new Dictionary<int, TravelAdventureConfig>();
		// Adventures live at adventureConfig[id as string]["adventure"], so id 12 reads the key
		// "12". When that lookup yields null, adventures stays empty.
		var _adventureList = DictionaryConvert.listValue(DictionaryConvert.dictionaryValue(adventureConfig, id.ToString()), "adventure");
		if (_adventureList != null) {
			foreach (var adventure in _adventureList) {
				var travelAdventureConfig = new TravelAdventureConfig();
				travelAdventureConfig.initialize(ObjectConvert.toDictionary(adventure));
				adventures[travelAdventureConfig.id] = travelAdventureConfig;
			}
		}
		
		adventureList = DictionaryConvert.getValuesList<int, TravelAdventureConfig>(adventures);
		adventureList.Sort((TravelAdventureConfig x, TravelAdventureConfig y) => x.id.CompareTo(y.id));
	}
} 

public class TravelAdventureConfig : NSConfigObject {
	public int weight { get; private set; }
	public string desc { get; private set; }
	public List<TravelAdventureDialogueConfig> dialogueList { get; private set; }

	public override void initialize(Dictionary<string, object> parameters) {
		base.initialize(parameters);
		// Assigned after base.initialize, so this value replaces any id the base sets.
		id = DictionaryConvert.intValue(parameters, "id");
		weight = DictionaryConvert.intValue(parameters, "weight");
		desc = DictionaryConvert.stringValue(parameters, "desc");
		// Dialogues are converted into TravelAdventureDialogueConfig objects by
		// DictionaryConvert.objectListValue.
		dialogueList = DictionaryConvert.objectListValue<TravelAdventureDialogueConfig>(parameters, "dialogueList");
	}
}

public class TravelAdventureDialogueConfig : NSConfigObject {
	public string desc { get; private set; }
	public string title { get; private set; }
	public int rewardId { get; private set; }
	public bool hadReward { get; private set; }

	public override void initialize(Dictionary<string, object> parameters) {
		base.initialize(parameters);
		desc = DictionaryConvert.stringValue(parameters, "desc");
		title = DictionaryConvert.stringValue(parameters, "title");
		rewardId = DictionaryConvert.intValue(parameters, "rewardId");
		// True for any nonzero rewardId, negatives included. A rewardId of 0 gives false.
		hadReward = rewardId != 0;
	}
}
