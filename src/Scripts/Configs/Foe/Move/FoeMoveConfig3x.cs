/*
 * Two escape variants each add an escapeTime that defaults to 0, parsed after the base parsing
 * runs. One extends the plain move config and the other extends the hidden move config.
 */
using System.Collections.Generic;

public class FoeEscapeMoveConfig : FoeMoveConfig
{
	public float escapeTime {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		escapeTime = DictionaryConvert.floatValue (parameters, "escapeTime", 0);
	}
}

public class FoeEscapeHiddenMoveConfig : FoeHiddenMoveConfig
{
	public float escapeTime {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		escapeTime = DictionaryConvert.floatValue (parameters, "escapeTime", 0);
	}
}
