/*
 * Parses one shield entry keyed by id; FoeData fetches it by stage number. A zero count means no
 * shield; otherwise the type is Health, unless "type" is "count". FoeData scales Health shields by
 * the chapter health rate.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeShieldConfig : NSConfigObject
{
	public double count {
		get;
		private set;
	}

	public FoeShieldType type {
		get;
		private set;
	}

	public override void initialize (string key, Dictionary <string, object> parameters)
	{
		base.initialize (key, parameters);
		id = ObjectConvert.toInt (key, 0);
		count = DictionaryConvert.doubleValue (parameters, "count", 0);
		type = FoeShieldType.None;
		if (!Mathd.isZero (count)) {
			type = FoeShieldType.Health;
			if (DictionaryConvert.stringValue (parameters, "type") == "count") {
				type = FoeShieldType.Count;
			}
		}
	}
}
