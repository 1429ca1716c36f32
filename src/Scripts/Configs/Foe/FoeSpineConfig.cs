/*
 * Parses a foe's spine settings: a type string and a list of slot configs built from the "slots"
 * entries.
 */
using System.Collections.Generic;

public class FoeSpineConfig : NSConfigObject
{
	public string type {
		get;
		private set;
	}

	public List <FoeSpineSlotConfig> slots {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		type = DictionaryConvert.stringValue (parameters, "type");
		slots = DictionaryConvert.objectListValue <FoeSpineSlotConfig> (parameters, "slots");
	}
}
