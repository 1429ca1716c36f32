/*
 * Reads move speed, move gap, attack strength and range as floats after the base initialize runs;
 * the setters are private, so these values change only through initialize.
 */
using System.Collections.Generic;
 
/*---------------------------------------------
 * Abstract:		weapon config
 *---------------------------------------------*/
public class WeaponMeleeConfig : NSObject
{
	public float moveSpeed { get; private set; }
	
	public float attackStrength { get; private set; }
	
	public float range { get; private set; }
	
	public float moveGap { get; private set; }
	
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		moveSpeed = parameters.floatValue("moveSpeed");
		moveGap = parameters.floatValue("moveGap");
		
		attackStrength = parameters.floatValue("attackStrength");
		range = parameters.floatValue("range");
	}
}
