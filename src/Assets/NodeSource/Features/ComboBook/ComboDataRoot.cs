/*
 * Holds every combo's ComboData keyed by id, along with derived views: a flat array, lists grouped
 * by unlock chapter and the sorted chapter ids. loadUserData merges a saved "list" with the combo
 * configs and writes the result back to the cache as a list. updateValue rebuilds the derived
 * views, and progress reports how many combos are collected.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class ComboDataRoot : UnitSimpleData<ComboConfigRoot>
{
    public Dictionary<int, ComboData> comboDatas { get; private set; }
    public ComboData[] comboDataList { get; private set; }
    public Dictionary<int, List<ComboData>> chapterComboDatas { get; private set; }

    public List<int> chapterIds { get; private set; }
    /// <summary>
    /// Counts combos in Get status and rounds the percent up, so 1 of 3 collected gives 33.3, shown
    /// as 34 with (1/3).
    /// </summary>
    public string progress {
        get
        {
            int count = 0;
            foreach (var cb in this.comboDataList)
            {
                if (cb.status == ComboStatus.Get)
                {
                    count++;
                }
            }
            int total = this.comboDataList.Length;
            // The format text is a localization key whose translation takes the percent, the
            // collected count and the total, in that order.
            return string.Format(Common.LocalizedStringForKey("收集进度{0}%({1}/{2})"), Mathf.CeilToInt((float)count / total * 100), count, total);
        }
    }
    public override void initialize()
    {
        base.initialize();
        this.comboDatas = new Dictionary<int, ComboData>();
        this.chapterComboDatas = new Dictionary<int, List<ComboData>>();
    }
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        this.loadUserData(null, "list", this.comboDatas, this.config.comboConfigs);
    }
    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        this.loadUserData(parameters, "list", this.comboDatas, this.config.comboConfigs);
    }

    protected override void updateValue()
    {
        base.updateValue();
        this.comboDataList = DictionaryConvert.getValues(this.comboDatas);

        // Groups are rebuilt from scratch each time, so a combo appears only under its config's
        // current unlock chapter.
        this.chapterComboDatas.Clear();
        foreach (var item in this.comboDataList)
        {
            List<ComboData> cds = null;
            if (!this.chapterComboDatas.TryGetValue(item.config.unlock.chapterId, out cds))
            {
                cds = new List<ComboData>();
                this.chapterComboDatas[(item.config.unlock.chapterId)] = cds;
            }
            cds.Add(item);
        }
        // chapterIds lists the chapters that have combos, in ascending order.
        this.chapterIds = DictionaryConvert.getKeysList(this.chapterComboDatas);
        this.chapterIds.Sort((x, y) =>
        {
            return x.CompareTo(y);
        });

    }
    public override Dictionary<string, object> toCacheData()
    {
        foreach (var item in this.comboDatas)
        {
            item.Value.toCacheData();

        }
        return base.toCacheData();
    }
    /// <summary>
    /// Saved entries are a list of dictionaries, each matched to its config by its "id" field;
    /// entries whose id no config has are dropped.
    /// </summary>
    private void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, ComboData> cds, Dictionary<int, ComboConfig> ccs)
    {
        List<object> data = DictionaryConvert.listValue(parameters, key);
        if (data != null)
        {
            foreach (var value1 in data)
            {
                Dictionary<string, object> itemData = ObjectConvert.toDictionary(value1);
                int id = DictionaryConvert.intValue(itemData, "id", 0);
                ComboConfig comboConfig = null;
                if (ccs.TryGetValue(id, out comboConfig))
                {
                    ComboData cd = new ComboData();
                    cd.reloadByData(itemData, comboConfig);
                    cds[cd.id] = cd;
                }
            }
        }
        // Any config not covered by saved data gets a default locked ComboData.
        foreach (var value1 in ccs)
        {
            ComboData cd = null;
            if (!cds.TryGetValue(value1.Key, out cd))
            {
                cd = new ComboData();
                cd.reloadByConfig(value1.Value);
                cds[(cd.id)] = cd;
            }

        }
        this.cacheUserData(key, cds);
    }
    /// <summary>
    /// Combos are cached as a list of entries, each carrying its own id, rather than as a map keyed
    /// by id.
    /// </summary>
    public void cacheUserData(string key, Dictionary<int, ComboData> cds)
    {
        List<object> cacheDatasTemp = new List<object>();
        foreach (var item in cds)
        {
            cacheDatasTemp.Add(item.Value.toCacheData());
        }
        this.cacheData[key] = cacheDatasTemp;
    }
}
