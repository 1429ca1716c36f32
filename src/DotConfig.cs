/*
 * Holds the damage, interval and effect time of a dot as read-only floats, filled either by key
 * from a parameter dictionary or from explicit values.
 */
using System.Collections.Generic;
 
/*---------------------------------------------
 * Abstract:		dot config
 *---------------------------------------------*/
public class DotConfig
{
	public float damage { get; private set; }
	public float interval { get; private set; }
	public float effectTime { get; private set; }
	
	/// <summary>
	/// Each value is read by a key of the same name as its property.
	/// </summary>
	public DotConfig(Dictionary<string, object> parameters)
	{
		damage = parameters.floatValue("damage");
		interval = parameters.floatValue("interval");
		effectTime = parameters.floatValue("effectTime");
	}

	public DotConfig(float damage, float interval, float effectTime)
	{
		this.damage = damage;
		this.interval = interval;
		this.effectTime = effectTime;
	}
}
