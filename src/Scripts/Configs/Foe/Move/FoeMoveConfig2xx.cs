/*
 * Extends a bullet config with a bomb time and width, both defaulting to 0. As a
 * WeaponBulletConfig it also supplies the bulletClass and character.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeBombConfig : WeaponBulletConfig
{
	public float bombTime {
		get;
		private set;
	}

	public float bombWidth {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		bombTime = DictionaryConvert.floatValue (parameters, "bombTime", 0);
		bombWidth = DictionaryConvert.floatValue (parameters, "bombWidth", 0);
	}
}
