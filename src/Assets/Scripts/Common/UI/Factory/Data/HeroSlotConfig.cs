/*
 * Reads one slot entry: the id through the base class, slot and attachment names (null when
 * absent), and the open flag (false when absent).
 */
using System.Collections.Generic;

/// <summary>
/// 英雄挂点配置：open为皮肤打开时是否显示该挂点
/// </summary>
public class HeroSlotConfig : NSConfigObject
{
	public string slot { get; private set; }
	public string attachment { get; private set; }
	public bool open { get; private set; }

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.slot = DictionaryConvert.stringValue (parameters, "slot", null);
		this.attachment = DictionaryConvert.stringValue (parameters, "attachment", null);
		this.open = DictionaryConvert.boolValue (parameters, "open", false);
	}
}
