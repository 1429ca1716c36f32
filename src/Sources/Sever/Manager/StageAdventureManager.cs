/*
 * StageAdventureLimitConfig reads desc, title and goodEvil (default 0) from a dictionary.
 * outOfLimit treats a positive goodEvil as a minimum and zero or below as a maximum.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Google.Protobuf.Collections;
using UnityEngine;

public class StageAdventureLimitConfig
{
    public  double  goodEvil { get; private set; }
    public  string  desc     { get; private set; }
    public  string  title    { get; private set; }

    public StageAdventureLimitConfig(Dictionary<string, object> config)
    {
        desc = DictionaryConvert.stringValue(config, "desc");
        title = DictionaryConvert.stringValue(config, "title");
        goodEvil = DictionaryConvert.doubleValue(config, "goodEvil", 0);
    }

    /// <summary>
    /// Examples: a limit of 50 with 30 gives true, a limit of -20 with -10 gives true, and a limit
    /// of 0 with any positive value gives true.
    /// </summary>
    public bool outOfLimit(double goodEvil)
    {
        if (this.goodEvil > 0)
        {
            return this.goodEvil > goodEvil;    
        }

        return this.goodEvil < goodEvil;
    }
} 
