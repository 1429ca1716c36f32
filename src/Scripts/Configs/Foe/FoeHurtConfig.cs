/*
 * Reads the ignoreAttack flag from the "ignoreAttack" key, defaulting to false when the key is
 * absent.
 */
using System.Collections.Generic;

public class FoeHurtConfig : NSConfigObject
{
	public bool ignoreAttack {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);
		ignoreAttack = DictionaryConvert.boolValue (parameters, "ignoreAttack", false);
	}
}
