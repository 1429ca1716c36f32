/*
 * Parses rage settings: an int energy and a float duration, each defaulting to 0 when its key is
 * missing.
 */
using System.Collections.Generic;

public class FoeRageConfig : NSConfigObject
{
	public int energy {
		get;
		private set;
	}

	public float duration {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		energy = DictionaryConvert.intValue (parameters, "energy", 0);
		duration = DictionaryConvert.floatValue (parameters, "duration", 0);
	}
}
