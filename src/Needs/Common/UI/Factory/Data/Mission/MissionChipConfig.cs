/*
 * Parses one chapter's chip reward entry for a mission: the chip rules, honor, iron and coahuilite
 * amounts, and ad settings. The ad settings default to a rate of 1 and no ad view.
 */
using System.Collections.Generic;

public class MissionChipConfig : NSConfigObject
{
	public List<MissionChipRewardConfig>chips {
		get;
		private set;
	}

	public double rewardHonor {
		get;
		private set;
	}

	public double rewardIron {
		get;
		private set;
	}

	public double rewardCoahuilite {
		get;
		private set;
	}

	public float adsRate{
		get;
		private set;
	}

	public bool viewAds
	{
		get;
		private set;
	}

	public override void initialize (string key, Dictionary<string, object> parameters)
	{
		base.initialize (key, parameters);
		// The id comes from the entry's key parsed as an int, with 0 for a non-numeric key.
		base.id = ObjectConvert.toInt(key, 0);
		this.chips = DictionaryConvert.objectListValue<MissionChipRewardConfig> (parameters, "chips");
		this.rewardHonor = DictionaryConvert.doubleValue (parameters, "rewardHonor", 0);
		this.rewardIron = DictionaryConvert.doubleValue (parameters, "rewardIron", 0);
		this.rewardCoahuilite = DictionaryConvert.doubleValue (parameters, "rewardCoahuilite", 0);
		this.adsRate = DictionaryConvert.floatValue (parameters, "adsRate", 1f);
		this.viewAds = DictionaryConvert.boolValue (parameters, "viewAds", false);
	}
}
