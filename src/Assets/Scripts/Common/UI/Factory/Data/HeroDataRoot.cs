/*
 * Holds a hero id on top of a hero config root, restoring it from saved data with a default of 0,
 * resolving it to a HeroConfig through the root, and writing it back into the cache.
 */
using System.Collections.Generic;

public class HeroDataRoot : UnitSimpleData<HeroConfigRoot>
{
	public int heroId { get; private set; }

	protected override void reloadDataByData (Dictionary<string, object> parameters)
	{
		base.reloadDataByData (parameters);
		this.heroId = DictionaryConvert.intValue (parameters, "heroId", 0);
	}

	public HeroConfig getHeroConfig ()
	{
		return getHeroConfigById (this.heroId);
	}

	public HeroConfig getHeroConfigById (int heroId)
	{
		return this.config.getHeroConfig (heroId);
	}

	public override Dictionary<string, object> toCacheData ()
	{
		this.cacheData ["heroId"] = this.heroId;
		return base.toCacheData ();
	}

}
