/*
 * Extends the base move config with show and hidden timings, a distance list, a mode string, a
 * warning time and a damage width. Each value defaults to 0, or to an empty list, when its key is
 * missing. FoeHiddenType holds the mode string values.
 */
using System.Collections.Generic;

public class FoeHiddenType
{
	public const string Random = "random";
	public const string Turn = "turn";
}

public class FoeHiddenMoveConfig : FoeMoveConfig
{
	public float showTime {
		get;
		private set;
	}

	public float hiddenTime {
		get;
		private set;
	}

	public List <float> distance {
		get;
		private set;
	}

	public string type {
		get;
		private set;
	}

	public float damageWidth {
		get;
		private set;
	}

	public float warningTime {
		get;
		private set;
	}

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		showTime = DictionaryConvert.floatValue (parameters, "showTime", 0);
		hiddenTime = DictionaryConvert.floatValue (parameters, "hiddenTime", 0);
		distance = DictionaryConvert.floatListValue (parameters, "distance");
		// type is stored as read, without being checked against the FoeHiddenType values.
		type = DictionaryConvert.stringValue (parameters, "type");
		warningTime = DictionaryConvert.floatValue (parameters, "warningTime", 0);
		damageWidth = DictionaryConvert.floatValue (parameters, "damageWidth", 0);
	}
}
