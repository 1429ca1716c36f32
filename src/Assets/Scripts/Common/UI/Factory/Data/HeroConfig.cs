/*
 * Holds one hero's base stats read from a config dictionary: health, attack, attack range,
 * collision size, skill energy and the three vampire values. initialize first lets the base class
 * read the id. It then reads each stat, and a key that is missing, null or not convertible leaves
 * that stat at 0. The setters are private, so these values change only through initialize.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄配置
/// </summary>
public class HeroConfig : NSConfigObject
{
	/// <summary>
	/// 基础血量
	/// </summary>
	public double health { get; private set; }

	/// <summary>
	/// 基础攻击力
	/// </summary>
	public double attack { get; private set; }

	/// <summary>
	/// 攻击距离
	/// </summary>
	public float attackRange { get; private set; }

	/// <summary>
	/// 碰撞尺寸
	/// </summary>
	public Vector2 size { get; private set; }

	/// <summary>
	/// 技能所需能量
	/// </summary>
	public float skillEnergy { get; private set; }

	/// <summary>
	/// 吸血概率
	/// </summary>
	public float vampireRate { get; private set; }

	/// <summary>
	/// 吸血回复比例
	/// </summary>
	public double vampireHealth { get; private set; }

	/// <summary>
	/// 触发吸血的攻击次数
	/// </summary>
	public int vampireAttackCount { get; private set; }

	public override void initialize (Dictionary<string, object> parameters)
	{
		base.initialize (parameters);
		this.health = DictionaryConvert.doubleValue (parameters, "health", 0);
		this.attack = DictionaryConvert.doubleValue (parameters, "attack", 0);
		this.attackRange = DictionaryConvert.floatValue (parameters, "attackRange", 0);
		// Read from an [x, y] list; a missing key or a list shorter than two gives Vector2.zero.
		this.size = DictionaryConvert.vector2ListValue (parameters, "size");
		this.skillEnergy = DictionaryConvert.floatValue (parameters, "skillEnergy", 0);
		this.vampireRate = DictionaryConvert.floatValue (parameters, "vampireRate", 0);
		this.vampireHealth = DictionaryConvert.doubleValue (parameters, "vampireHealth", 0);
		this.vampireAttackCount = DictionaryConvert.intValue (parameters, "vampireAttackCount", 0);
	}
}
