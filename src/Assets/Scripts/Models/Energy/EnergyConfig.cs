/*
 * Holds an energy base count, limit and refresh time read from a dictionary, each defaulting to 0;
 * the empty constructor leaves all three at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyConfig
{
    public int Base { get; private set; }
    public int Limit { get; private set; }
    public int RefreshTime { get; private set; }

    public EnergyConfig()
    { }

    public EnergyConfig(Dictionary<string, object> parameters)
    {
        this.Base = DictionaryConvert.intValue(parameters, "base", 0);
        this.Limit = DictionaryConvert.intValue(parameters, "limit", 0);
        this.RefreshTime = DictionaryConvert.intValue(parameters, "refreshTime", 0);
    }
}
