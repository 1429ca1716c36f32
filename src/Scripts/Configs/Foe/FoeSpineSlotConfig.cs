/*
 * Parses one slot and attachment name pair from the "slot" and "attachment" keys, for
 * FoeSpineConfig's slots list.
 */
using System.Collections.Generic;

public class FoeSpineSlotConfig : NSConfigObject
{
	public string slot {
		get;
		private set;
	}

	public string attachment {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		slot = DictionaryConvert.stringValue (parameters, "slot");
		attachment = DictionaryConvert.stringValue (parameters, "attachment");
	}
}
