/*
 * Extends the base move config with show and hidden times and a distance list. These are parsed
 * like the hidden move's fields, but without type, warning time or width.
 */
using System.Collections.Generic;

public class UmbrellaFoeMoveConfig : FoeMoveConfig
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

	public override void initialize (Dictionary <string, object> parameters)
	{
		base.initialize (parameters);

		showTime = DictionaryConvert.floatValue (parameters, "showTime", 0);
		hiddenTime = DictionaryConvert.floatValue (parameters, "hiddenTime", 0);
		distance = DictionaryConvert.floatListValue (parameters, "distance");
	}
}
