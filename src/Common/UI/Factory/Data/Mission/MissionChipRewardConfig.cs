/*
 * Parses one chip reward rule: a pool of chip ids, a pool of counts, and a probability that
 * defaults to 1 when missing. MissionData picks an index from each pool separately.
 */
using System.Collections.Generic;

public class MissionChipRewardConfig : NSConfigObject
{
	public List<int> chip {
		get;
		private set;
	}

	public List<int> count {
		get;
		private set;
	}

	public float probability {
		get;
		private set;
	}

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.chip = DictionaryConvert.intListValue (parameters, "chip");
        this.count = DictionaryConvert.intListValue (parameters, "count");
		this.probability = DictionaryConvert.floatValue (parameters, "probability", 1.0f);
	}
}
