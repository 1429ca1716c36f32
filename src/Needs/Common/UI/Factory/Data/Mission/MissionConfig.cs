/*
 * Parses one mission's config: gold, contribution and iron rewards, duration, unlock chapter,
 * completion count and cooldown, drop id, per-chapter chip rewards and an optional task.
 * MissionData adds time and cooldown to the NTPManger clock and compares its completion count with
 * count.
 */
using System.Collections.Generic;

public class MissionConfig : NSConfigObject
{
	public double rewardGold {
		get;
		private set;
	}

	public double rewardContribution {
		get;
		private set;
	}

	public double rewardIron {
		get;
		private set;
	}

	public int time {
		get;
		private set;
	}

	public int unlockChapterId {
		get;
		private set;
	}

	public int cooldown {
		get;
		private set;
	}

	public int count {
		get;
		private set;
	}

	public int dropId {
		get;
		private set;
	}

	public Dictionary<int,MissionChipConfig> rewardChip {
		get;
		private set;
	}

	public MissionTaskConfig task {
		get;
		private set;
	}

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		base.id = DictionaryConvert.intValue (parameters,"id",0);
		this.rewardGold = DictionaryConvert.doubleValue (parameters, "rewardGold", 0);
		this.rewardContribution = DictionaryConvert.doubleValue (parameters, "rewardContribution", 0);
		this.rewardIron = DictionaryConvert.doubleValue (parameters, "rewardIron", 0);
		this.time = DictionaryConvert.intValue (parameters, "time", 0);
		this.unlockChapterId = DictionaryConvert.intValue (parameters, "unlockChapterId", 0);
		this.cooldown = DictionaryConvert.intValue (parameters, "cooldown", 0);
		this.count = DictionaryConvert.intValue (parameters, "count", 0);
		// base.id is set just above, so a mission without dropId uses its own id: mission 7 drops
		// with id 7.
		this.dropId = DictionaryConvert.intValue (parameters, "dropId", this.id);
		this.rewardChip = DictionaryConvert.objectDictValueByDict<MissionChipConfig> (parameters, "rewardChip");
		// Without a "task" entry, task stays null.
		Dictionary<string,object> task = DictionaryConvert.dictionaryValue (parameters, "task");
		if (task != null) {
			this.task = new MissionTaskConfig ();
			this.task.initialize (task);
		}
	}
}
