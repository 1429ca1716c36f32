/*
 * Parses foe counter settings into flag-style options. When a "count" block is present, it is
 * parsed into a FoeCounterCountConfig and the Count flag is set on option.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeCounterCountConfig : NSConfigObject
{
	public int count {
		get;
		private set;
	}

	public int attack {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);
		count = DictionaryConvert.intValue (parameters, "count", 0);
		attack = DictionaryConvert.intValue (parameters, "attack", 0);
	}
}

public class FoeCounterConfig : NSConfigObject
{
	public FoeCounterCountConfig count {
		get;
		private set;
	}

	public FoeCounterOption option {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		// Without a "count" block, option stays None and count stays null. Readers must test the
		// Count flag before reading count, as FoeCounterData.needCounter does.
		option = FoeCounterOption.None;
		Dictionary <string, object> countDict = DictionaryConvert.dictionaryValue (parameters, "count");
		if (countDict != null) {
			count = new FoeCounterCountConfig ();
			count.initialize (ObjectConvert.toDictionary (countDict, null));
			option |= FoeCounterOption.Count;
		}
	}
}
