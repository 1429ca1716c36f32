/*
 * Loads good/evil bands into a dictionary keyed by id, plus a list of the same values sorted by
 * ascending id.
 */
using System.Collections.Generic;

public class GoodEvilConfigRoot
{
	public List <GoodEvilConfig> configList;

	public Dictionary <int, GoodEvilConfig> configs;

	public GoodEvilConfigRoot (Dictionary <string, object> config)
	{
		configs = DictionaryConvert.objectDictValueByList <GoodEvilConfig> (config, "config");
		configList = DictionaryConvert.getValuesList (configs);
		configList.Sort ((x, y) => {
			return x.id.CompareTo (y.id);
		});
	}
}
