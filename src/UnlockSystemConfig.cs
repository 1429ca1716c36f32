/*---------------------------------------------
 * Abstract:		system unlock config
 *---------------------------------------------*/
using System.Collections.Generic;

/// <summary>
/// Forms a tree: a config with "unlockId" becomes a System leaf, and any other dictionary becomes a
/// Parent whose entries are each parsed as a child under its key.
/// </summary>
public class UnlockSystemConfig
{
	public Dictionary<string, object> Config { get; private set; }
	
	public UnlockSystemType Type { get; private set; }

	public string Key { get; set; }
	
	public int UnlockId { get; private set; }

	public bool HideUnlockUI { get; private set; }

	public bool TriggerGuide { get; private set; }

	public UnlockConditionConfig UnlockConditionConfig { get; private set; }

	public Dictionary<string, UnlockSystemConfig> Configs { get; private set; }

	public void ReloadConfig(Dictionary<string, object> config)
	{
		Config = config;
		
		object value;
		if (Config.TryGetValue("unlockId", out value))
		{
			Type = UnlockSystemType.System;
			Configs = null;
			
			UnlockId = value.toInt();
			HideUnlockUI = Config.boolValue("hideUnlockUI");
			TriggerGuide = Config.boolValue("triggerGuide");
			// The condition is looked up by id during parsing, so it comes from whatever
			// UnlockSystemDataHandler holds at that moment.
			UnlockConditionConfig = UnlockSystemDataHandler.Instance.GetUnlockConditionConfig(UnlockId);
		}
		else
		{
			Type = UnlockSystemType.Parent;
			UnlockId = 0;
			HideUnlockUI = false;
			TriggerGuide = false;
			UnlockConditionConfig = null;
			Configs = new Dictionary<string, UnlockSystemConfig>();
			// Every value must convert to a dictionary; children recurse through ReloadConfig, so
			// nesting can go to any depth.
			foreach (var item in Config)
			{
				var uc = new UnlockSystemConfig();
				uc.Key = item.Key;
				uc.ReloadConfig(item.Value.toDictionary());
				Configs.Add(item.Key, uc);
			}
		}
	}

	/// <summary>
	/// A leaf returns null; a parent returns the child under key, or null when there is none.
	/// </summary>
	public UnlockSystemConfig GetChildSystemConfig(string key)
	{
		if (Type == UnlockSystemType.System)
		{
			return null;
		}
		return Configs.objectValue(key, null);
	}
}
