/*---------------------------------------------
 * Abstract:		波次配置数据
 *---------------------------------------------*/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists its group ids under "group"; each GroupConfig is looked up by the id's absolute value,
/// while groups keeps the raw, possibly negative, id.
/// </summary>
public class WaveConfig : NSConfigObject
{
	public List<int> groups { get; private set; }
	public float attackTime { get; private set; }

	public List<GroupConfig> groupConfigs { get; private set; }

	/// <summary>
	/// 总敌人总数 两波次间敌人可能会累加，该属性只发挥一波次内的累积敌人数量
	/// </summary>
	public int totalEnemyCount
	{
		// Summed afresh over groupConfigs on every read.
		get
		{
			var ret = 0;
			foreach (var item in groupConfigs)
			{
				ret += item.totalEnemyCount;
			}
			return ret;
		}
	}

	/// <summary>
	/// 总敌人伤害次数 同totalEnemyCount
	/// </summary>
	public double totalEnemyAttackCount
	{
		get
		{
			double ret = 0;
			foreach (var item in groupConfigs)
			{
				ret += item.totalAttackCount;
			}
			return ret;
		}
	}

	public override void initialize(string key, Dictionary<string, object> parameters)
	{
		base.initialize(key, parameters);

		// The dictionary key becomes the numeric id, and attackTime defaults to 0.
		id = key.toInt();
		groups = parameters.intListValue("group");
		attackTime = parameters.floatValue("attackTime", 0);
		
		groupConfigs = new List<GroupConfig>();
		foreach (var item in groups)
		{
			// GroupDataHandler's group configs must already be loaded when waves are initialized.
			var gc = GroupDataHandler.Instance.configRoot.getGroupConfig(Mathf.Abs(item));
			groupConfigs.Add(gc);
		}
	}
}


public class WaveConfigRoot
{
	public Dictionary<int, WaveConfig> waveConfigs;
	
	public WaveConfigRoot(Dictionary<string, object> config)
	{
		// Each entry under "config" becomes a WaveConfig keyed by its int id.
		waveConfigs = config.objectDictValueByDict<WaveConfig>("config");
	}

	public WaveConfig getWaveConfig(int waveId)
	{
		return waveConfigs.objectValue(waveId);
	}
}
