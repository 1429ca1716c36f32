/*
 * Builds the martial config table from the "config" list, plus a list of the same configs, and
 * looks one up by id.
 */
using System.Collections.Generic;

public class MartialConfigRoot
{
	public Dictionary<int,MartialConfig> martialConfigs { get; private set; }
	public List<MartialConfig> martialList { get; private set; }

	public MartialConfigRoot () { }

	public MartialConfigRoot (Dictionary<string,object> config)
	{
		this.martialConfigs = DictionaryConvert.objectDictValueByList<MartialConfig> (config, "config");
		this.martialList = DictionaryConvert.getValuesList (this.martialConfigs);
	}

	public MartialConfig getMartialConfig (int id)
	{
		// Returns null for an unknown id.
		return DictionaryConvert.objectValue (this.martialConfigs, id, (MartialConfig)null);
	}

}
