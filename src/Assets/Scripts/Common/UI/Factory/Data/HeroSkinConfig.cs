/*
 * Builds this skin's slot list from the "slots" array; a missing or unreadable array gives an
 * empty list.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄皮肤配置：打开时换上的挂点
/// </summary>
public class HeroSkinConfig : NSObject
{
	public List<HeroSlotConfig> slots { get; private set; }

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.slots = DictionaryConvert.objectListValue<HeroSlotConfig> (parameters, "slots");
	}
}
