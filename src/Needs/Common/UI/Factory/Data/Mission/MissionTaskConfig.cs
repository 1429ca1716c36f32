/*
 * Parses a mission task's probability, which defaults to 0 when the entry has none.
 */
using System.Collections.Generic;

public class MissionTaskConfig : NSConfigObject
{
	public float probability {
		get;
		private set;
	}

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.probability = DictionaryConvert.floatValue (parameters, "probability", 0);
	}
}
