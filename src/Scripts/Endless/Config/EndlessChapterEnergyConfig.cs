/*
 * Holds the endless energy limit read from the limit key; the parameterless constructor leaves it
 * at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterEnergyConfig
{
    public int limit
    {
        get;
        private set;
    }

    public EndlessChapterEnergyConfig()
    {
    }

    public EndlessChapterEnergyConfig(Dictionary<string, object> parameters)
    {
        this.limit = DictionaryConvert.intValue(parameters, "limit");
    }
}
