/*
 * Holds every group config keyed by its int id and looks one up, returning null when the id is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupConfigRoot
{
	public Dictionary <int, GroupConfig> groupConfigs;

	public GroupConfigRoot (Dictionary <string, object> config)
	{
		groupConfigs = DictionaryConvert.objectDictValueByDict <GroupConfig> (config, "config");
	}

	public GroupConfig getGroupConfig (int groupId)
	{
		return DictionaryConvert.objectValue <int, GroupConfig> (groupConfigs, groupId, null);
	}
}
