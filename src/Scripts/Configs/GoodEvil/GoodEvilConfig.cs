/*
 * Parses one good/evil band: an id, a min..max range, display text and effect values. A missing
 * bound defaults to the full double range, leaving that side open.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodEvilConfig : NSConfigObject
{
	public double min {
		get;
		private set;
	}

	public double max {
		get;
		private set;
	}

	public string title {
		get;
		private set;
	}

	public string desc {
		get;
		private set;
	}

	public Dictionary <string, GoodEvilEffectConfig> effectConfigs {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		id = DictionaryConvert.intValue (parameters, "id", 0);
		min = DictionaryConvert.doubleValue (parameters, "min", double.MinValue);
		max = DictionaryConvert.doubleValue (parameters, "max", double.MaxValue);
		title = DictionaryConvert.stringValue (parameters, "title");
		desc = DictionaryConvert.stringValue (parameters, "desc");
		effectConfigs = new Dictionary <string, GoodEvilEffectConfig> ();
		List <object> effectList = DictionaryConvert.listValue (parameters, "effect");
		if (effectList != null) {
			// Each name in "effect" reads its value from the top-level key of the same name. For
			// example, effect ["increaseGold"] with "increaseGold": 0.2 gives 0.2. A repeated name
			// makes Dictionary.Add throw.
			foreach (object each in effectList) {
				string key = ObjectConvert.toString (each);
				effectConfigs.Add (key, new GoodEvilEffectConfig (key, DictionaryConvert.floatValue (parameters, key, 0)));
			}
		}
	}
}
