/*
 * Turns the "config" dictionary, keyed by hero id strings, into HeroConfig objects whose id comes
 * from the key; getHeroConfig returns null for unknown ids.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄配置根节点 (hero.json: { "config": { 英雄id: HeroConfig } })
/// </summary>
public class HeroConfigRoot
{
	public Dictionary<int, HeroConfig> heroConfigs { get; private set; }

	public HeroConfigRoot (Dictionary<string, object> config)
	{
		this.heroConfigs = DictionaryConvert.objectDictValueByDict<HeroConfig> (config, "config");
	}

	public HeroConfig getHeroConfig (int heroId)
	{
		return DictionaryConvert.objectValue (this.heroConfigs, heroId, (HeroConfig)null);
	}
}
