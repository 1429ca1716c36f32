/*
 * Holds one event's saved progress (status, food ids and offline times) plus key strings that
 * depend on isEvent. It is filled either from saved parameters, with its config looked up by id in
 * EventConfigRoot, or from a config alone, with status 2 and zeroed food ids. Both paths end in
 * updateValue, which sets the keys and replaces the cache dictionary. toDictionary writes the
 * fields into that dictionary and returns it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventData
{
    public int status;
    public int currentFoodId;
    public int historyFoodId;
    public EventUIData uiData;
    public int lastOfflineTime;
    public int offlineDuration;
    private Dictionary<string, object> cacheData;

    public int id { get; private set; }
    public EventConfig config { get; private set; }
    public bool isEvent { get; private set; }
    public int goldKey { get; private set; }
    public string goldObjectKey { get; private set; }
    /// <summary>
    /// is update unlock system.
    /// </summary>
    public bool updateUnlockSystem { get; private set; }
    /// <summary>
    /// is Latest Food in event.
    /// </summary>
    public string foodKey { get; private set; }
    public bool isComingSoon { get { return this.id == 4; } }

    public event OnEventRefreshOver onEventRefreshOverEvent;
    public event OnEvenUnlockOver onEventUnlockOverEvent;
    public event OnEventRefreshUpdate onEventRefreshUpdateEvent;
    public event OnEventUnlockUpdate onEventUnlockUpdateEvent;

    public void reloadData(Dictionary<string, object> parameters, EventConfigRoot configRoot)
    {
        this.id = DictionaryConvert.intValue(parameters, "id", 0);
        this.status = DictionaryConvert.intValue(parameters, "status", 0);
        this.currentFoodId = DictionaryConvert.intValue(parameters, "currentFoodId", 0);
        // historyFoodId never loads below currentFoodId; a saved history of 3 with a current of 5
        // loads as 5.
        this.historyFoodId = Mathf.Max(DictionaryConvert.intValue(parameters, "historyFoodId", 0), this.currentFoodId);
        this.lastOfflineTime = DictionaryConvert.intValue(parameters, "lastOfflineTime", 0);
        this.offlineDuration = DictionaryConvert.intValue(parameters, "offlineDuration", 0);
        this.config = configRoot.Events[this.id];
        // isEvent is false on both load paths, so updateValue takes its else branch: goldKey 1,
        // unprefixed "resourceGold" and "food" keys, and updateUnlockSystem true.
        this.isEvent = false;
        this.updateValue();
    }
    public void reloadDataByConfig(EventConfig config)
    {
        this.config = config;
        this.id = this.config.Id;
        this.status = 2;
        this.currentFoodId = 0;
        this.historyFoodId = 0;
        this.isEvent = false;
        this.updateValue();
    }
    private void updateValue() {
        if(this.isEvent) {
            // In the event branch each id gets its own gold key, so id 3 gives 5, and both key
            // strings are prefixed with the config Key.
            this.goldKey = 2 + this.id;
            this.goldObjectKey = config.Key + "resourceGold";
            this.updateUnlockSystem = false;
            this.foodKey = config.Key + "food";
        }else {
            this.goldKey = 1;
            this.goldObjectKey = "resourceGold";
            this.updateUnlockSystem = true;
            foodKey = "food";
        }
        // A new dictionary on each reload, so toDictionary keeps returning and overwriting this
        // same instance until the next reload.
        this.cacheData = new Dictionary<string, object>();
    }
    public bool updateByNtpTime(int ntpTime)
    {
        //Check Refresh
        bool checkSave = false;
        return checkSave;
    }
    /// <summary>
    /// Event the unlock.
    /// </summary>
    public void eventUnlock()
    {
        this.status = 2;
    }

    public Dictionary<string, object> toDictionary()
    {
        this.cacheData["status"] = this.status;
        this.cacheData["id"] = this.id;
        this.cacheData["currentFoodId"] = this.currentFoodId;
        this.cacheData["historyFoodId"] = this.historyFoodId;
        this.cacheData["lastOfflineTime"] = this.lastOfflineTime;
        this.cacheData["offlineDuration"] = this.offlineDuration;
        return this.cacheData;
    }
}
