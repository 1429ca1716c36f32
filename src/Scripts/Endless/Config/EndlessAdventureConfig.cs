/*
 * Reads one endless adventure entry: start and interval integers, plus an id taken from the id
 * key.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessAdventureConfig : NSConfigObject
{
    public int start
    {
        get;
        private set;
    }

    public int interval
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        // id is set from the dictionary after base.initialize, replacing any id the base assigned.
        this.id = DictionaryConvert.intValue(parameters, "id");
        this.interval = DictionaryConvert.intValue(parameters, "interval");
        this.start = DictionaryConvert.intValue(parameters, "start");
    }

}
