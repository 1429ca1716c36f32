/*
 * A bomb move adds a suicide time and always builds a bomb config from the "bomb" block.
 * FoeConfigRoot collects that bomb's bullet class.
 */
using System.Collections.Generic;

public class FoeBombMoveConfig : FoeMoveConfig
{
	public float suicideTime {
		get;
		private set;
	}

	public FoeBombConfig bomb {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		suicideTime = DictionaryConvert.floatValue (parameters, "suicideTime", 0);
		bomb = new FoeBombConfig ();
		bomb.initialize (DictionaryConvert.dictionaryValue (parameters, "bomb"));
	}
}
