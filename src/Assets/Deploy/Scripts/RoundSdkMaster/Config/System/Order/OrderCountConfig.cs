/*
 * Holds weighted count settings for generating orders. OrderCountConfig keeps a default count list
 * and offset range, plus optional per-index overrides "count0" to "count2" and "countOffset0" to
 * "countOffset2". It picks a random chip count from whichever lists apply, and the getters fall
 * back to the defaults when an override is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderWeightConfig : NSWeightObject
{
    public double count { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        count = DictionaryConvert.doubleValue(parameters, "count");
    }
}

public class OrderCountConfig : NSWeightObject
{
    public List<int> count { get; private set; }
    public List<int> countOffset { get; private set; }

    public Dictionary<string, List<int>> countDict { get; private set; }
    public Dictionary<string, List<int>> countOffsetDict { get; private set; }

    /// <summary>
    /// Both bounds need countOffset to hold at least two values.
    /// </summary>
    public int minCountOffset { get { return countOffset[0]; } }
    public int maxCountOffset { get { return countOffset[1]; } }

    public int randomChipCount
    {
        get
        {
            return ListConvert.getRandomOne(count) + IntConvert.toCCRandomIndex(maxCountOffset - minCountOffset) + minCountOffset;
        }
    }

    public override void initialize(string key,Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        id = ObjectConvert.toInt(key);
        count = DictionaryConvert.intListValue(parameters, "count");
        countOffset = DictionaryConvert.intListValue(parameters, "countOffset");

        countDict = new Dictionary<string, List<int>>();
        countOffsetDict = new Dictionary<string, List<int>>();
        // Only indexes 0, 1 and 2 are read, and empty lists are skipped, so getCount and
        // getCountOffset fall back to the default lists for those indexes.
        for(int i = 0; i < 3; i++)
        {
            var countTempKey = "count" + i;
            var countTempList = DictionaryConvert.intListValue(parameters, countTempKey);
            if(countTempList.Count > 0)
            {
                countDict[countTempKey] = countTempList;
            }

            var countOffsetTempKey = "countOffset" + i;
            var countOffsetTempList = DictionaryConvert.intListValue(parameters, countOffsetTempKey);
            if (countOffsetTempList.Count > 0)
            {
                countOffsetDict[countOffsetTempKey] = countOffsetTempList;
            }
        }
    }

    public List<int> getCount(int index)
    {
        string key = "count" + index;
        return DictionaryConvert.objectValue(countDict, key, count);
    }

    public List<int> getCountOffset(int index)
    {
        string key = "countOffset" + index;
        return DictionaryConvert.objectValue(countOffsetDict, key, countOffset);
    }

    /// <summary>
    /// Example: with "count1" = [10, 20], no "countOffset1" and a countOffset of [-2, 3], index 1
    /// picks 10 or 20 through ListConvert.getRandomOne and then adds toCCRandomIndex(5) and -2; any
    /// index outside 0 to 2 uses the defaults.
    /// </summary>
    public int getRandomChipCountByIndex(int index)
    {
        var tempCounts = getCount(index);
        var tempOffsets = getCountOffset(index);

        return ListConvert.getRandomOne(tempCounts) + IntConvert.toCCRandomIndex(tempOffsets[1] - tempOffsets[0]) + tempOffsets[0];
    }
}
