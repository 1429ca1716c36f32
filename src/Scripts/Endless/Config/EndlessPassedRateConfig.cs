/*
 * One stage band for pass-rate interpolation, read by EndlessChapterConfigRoot.getPassedRate. Its
 * bounds minStage and maxStage are both inclusive there, and the rates apply at either end.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessPassedRateConfig : NSConfigObject
{
    public int minStage
    {
        get;
        private set;
    }

    public int maxStage
    {
        get;
        private set;
    }

    public int passedRateMin
    {
        get;
        private set;
    }

    public int passedRateMax
    {
        get;
        private set;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        this.minStage = DictionaryConvert.intValue(parameters, "minStage");
        this.maxStage = DictionaryConvert.intValue(parameters, "maxStage");
        // The data keys are min and max, stored as passedRateMin and passedRateMax.
        this.passedRateMin = DictionaryConvert.intValue(parameters, "min");
        this.passedRateMax = DictionaryConvert.intValue(parameters, "max");
    }
}
