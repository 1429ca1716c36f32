/*
 * Weighted option for a reward roll: after the base initialization it reads "count" as a double,
 * and reloadRandomReward uses the count of the option picked by weight as the reward amount.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

#pragma warning disable 1591, 0612, 3021
#region Messages
public class StageAdventureWeightConfig : NSWeightObject
{
	public double count { get; private set; }

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		count = DictionaryConvert.doubleValue(parameters, "count");
	}
}

#endregion
