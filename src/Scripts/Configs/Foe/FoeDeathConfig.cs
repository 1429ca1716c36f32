/*
 * Reads the death health rate from the "health" key, defaulting to 0 when the key is missing.
 */
using System.Collections.Generic;

public class FoeDeathConfig : NSConfigObject
{
	public float heathRate {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);
		heathRate = DictionaryConvert.floatValue (parameters, "health", 0);
	}
}
