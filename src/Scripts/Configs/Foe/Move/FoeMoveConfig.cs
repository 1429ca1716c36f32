/*
 * Parses the movement settings for one foe stage: ranges, gap, speed, a cooldown list and a list
 * of attack indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeMoveConfig : NSObject
{
	public float range {
		get;
		private set;
	}

	public float attackRange {
		get;
		private set;
	}

	public float gap {
		get;
		private set;
	}

	public float speed {
		get;
		private set;
	}

	public List <float> cooldown {
		get;
		private set;
	}

	public List <int> attack {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		range = DictionaryConvert.floatValue (parameters, "range", 0);
		// attackRange falls back to range, so a config with only "range" uses that value for both.
		attackRange = DictionaryConvert.floatValue (parameters, "attackRange", range);
		gap = DictionaryConvert.floatValue (parameters, "gap", 0);
		speed = DictionaryConvert.floatValue (parameters, "speed", 0);
		cooldown = DictionaryConvert.floatListValue (parameters, "cooldown");
		// Accepts either a list or a single number for "cooldown", and always leaves a non-empty
		// list, which FoeData.setCooldown indexes.
		if (cooldown.Count == 0) {
			cooldown.Add (DictionaryConvert.floatValue (parameters, "cooldown", 0));
		}
		attack = DictionaryConvert.intListValue (parameters, "attack");
		// When there is no "attack" list, the stage gets attack index 1.
		if (attack.Count == 0) {
			attack.Add (1);
		}
	}
}
