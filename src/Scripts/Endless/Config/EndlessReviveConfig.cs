/*
 * Reads two revive integers, stage and count, from a dictionary after the base initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessReviveConfig : NSConfigObject
{
    public int stage
    {
        get;
        private set;
    }
    public int count
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.stage = DictionaryConvert.intValue(parameters, "stage");
        this.count = DictionaryConvert.intValue(parameters, "count");
    }
}
