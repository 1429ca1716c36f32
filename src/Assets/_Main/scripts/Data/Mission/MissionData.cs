/*
 * Builds the per-mission state list by merging saved mission data with mission configs into
 * missionDatas, keyed by id. updateValue then copies the entries into missionDataArray sorted by
 * ascending id. The query methods scan that array in order, so each one returns the lowest-id
 * match. Both reload paths end by writing a fresh snapshot of every entry into cacheData under the
 * key "mission".
 */
using System.Collections.Generic;

public class MissionDataRoot : UnitSimpleData<MissionConfigRoot> {
    public Dictionary<int, MissionData> missionDatas { get; private set;}    
    public MissionData[] missionDataArray { get; private set;}    
    public override void initialize() {
        base.initialize();
        missionDatas = new Dictionary<int, MissionData>();
    }
    protected override void reloadDataByConfig() {
        base.reloadDataByConfig();
        // Passes null in place of saved parameters to the shared loader.
        this.loadUserData(null, "mission", this.missionDatas, this.config.missions);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        this.loadUserData(parameters, "mission", this.missionDatas, this.config.missions);
    }

    protected override void updateValue() {
        base.updateValue();
        List<MissionData> missionList = this.missionDatas.getValuesList();
        // Sorting by id makes the scans below deterministic, so the first match is always the
        // lowest id.
        missionList.Sort((x, y) => x.id.CompareTo(y.id));
        this.missionDataArray = missionList.ToArray();
    }

    public bool canClaimMissionDatas() {
        return this.getMissionCompleted() != null;
    }

    /// <summary>
    /// Returns true at the first entry with status 3 that is complete, or with status 2 that is not
    /// cooling down; any other status never counts. For example, [status 2 cooling, status 3
    /// complete] returns true on the second entry.
    /// </summary>
    public bool canStartMissionDatas() {
        foreach (var item in this.missionDataArray) {
            if (item.status == 3) {
                if (item.isComplete) return true;
            } else if (item.status == 2) {
                if (!item.isCooldowning) return true;
            }
        }
        return false;
    }

    public MissionData getMissionCompleted() {
        foreach (var item in this.missionDataArray) {
            if (item.isComplete) return item;
        }
        return null;
    }

    public MissionData getMissionCooldown() {
        foreach (var item in this.missionDataArray) {
            if (item.isCooldowning) return item;
        }
        return null;
    }
    public MissionData getMissionStart() {
        foreach (var item in this.missionDataArray) {
            if (item.status == 3) return item;
        }
        return null;
    }

    /// <summary>
    /// Each mission's toCacheData runs before the base snapshot is returned.
    /// </summary>
    public override Dictionary<string, object> toCacheData() {
        foreach (var item in this.missionDatas) {
            item.Value.toCacheData();
        }
        return base.toCacheData();
    }
    /// <summary>
    /// Saved entries are read first, with the string key converted through ObjectConvert.toInt with
    /// default 0. Keys with no matching config are skipped.
    /// </summary>
    void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, MissionData> cds, Dictionary<int, MissionConfig> ccs) {
        Dictionary<string, object> dict = parameters.dictionaryValue(key, null);
        if (dict != null) {
            foreach (KeyValuePair<string, object> item in dict) {
                MissionData cd = new MissionData();
                Dictionary<string, object> data = ObjectConvert.toDictionary(item.Value);
                MissionConfig mc;
                if (!ccs.TryGetValue(ObjectConvert.toInt(item.Key, 0), out mc)) continue;
                cd.reloadByData(data, mc);
                // Stored under the id the loaded entry reports, not under the raw string key.
                cds[cd.id] = cd;
            }
        }
        // Each config whose id is not yet in cds gets an entry built from config alone. cds is not
        // cleared first, so entries from an earlier load stay unless replaced.
        foreach (KeyValuePair<int, MissionConfig> item in ccs) {
            MissionData val;
            if (!cds.TryGetValue(item.Key, out val)) {
                MissionData cd = new MissionData();
                cd.reloadByConfig(item.Value);
                cds[cd.id] = cd;
            }
        }
        this.cacheUserData(key, cds);
    }
    /// <summary>
    /// Replaces the whole snapshot under key with each entry's toCacheData, keyed by the id as a
    /// string.
    /// </summary>
    public void cacheUserData(string key, Dictionary<int, MissionData> cds) { 
        Dictionary<string,object> data = new Dictionary<string,object>();
        foreach (KeyValuePair<int, MissionData> item in cds) {
            data[item.Key.ToString()] = item.Value.toCacheData();
        }
        this.cacheData[key] = data;
    }
}
