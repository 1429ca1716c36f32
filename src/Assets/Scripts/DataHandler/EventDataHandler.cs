/*
 * Loads the event table from protobuf bytes, then merges saved per-event records with it so that
 * every configured event has an EventData keyed by id. From that map it builds two arrays sorted
 * by config Order: one with only the entries flagged isEvent, and one with all entries. Offline
 * time is tracked in two steps. updateLastOfflineTime stamps the server time, and
 * updateOfflineDuration later adds the elapsed span. Both of them save afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class EventDataHandler : DataHandler<EventDataHandler> {
  #region Init Data
	//策划表
  public EventConfigRoot configRoot { get; private set; }

  //当前Event
  public EventData[] eventDataList { get; private set; }
    
 	//全部Event
  public EventData[] allEventDataList { get; private set; }
	#endregion
    
	#region User Data
	//字典ID列表 用来保存当前event列表
	Dictionary<int, EventData> _eventDatas;

  #endregion
    
  #region Handler
  protected override void OnInit() {
    _configRelativeURL = "event.bytes";
    _tableName = "event";
    isProtobuf = true;
    _eventDatas = new Dictionary<int, EventData>();
	}
  
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    // OnLoadUserData reads configRoot.Events, so this parse has to run before user data loads.
    configRoot = EventConfigRoot.Parser.ParseFrom(textAsset.bytes);
	}

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    	
    // Saved records are added first, so a saved record wins over the config default for the same
    // id. A later duplicate in the saved list overwrites an earlier one.
    var listObject = DictionaryConvert.listValue(_userData, "list");
    if (listObject != null) {
      foreach (var eventDataObject in listObject) {
        var data = new EventData();
        data.reloadData(ObjectConvert.toDictionary(eventDataObject), configRoot);
        _eventDatas[data.id] = data;
      }
    }

    // Only config events with no saved state get a fresh record, built from the config alone.
    foreach (var eventConfig in configRoot.Events) {
      EventData eventData = null;
      if (!_eventDatas.TryGetValue(eventConfig.Id, out eventData)) {
        eventData = new EventData();
        eventData.reloadDataByConfig(eventConfig);
        _eventDatas[eventData.id] = eventData;
      }
    }
      
    {
      var list = new List<EventData>();
      foreach (var pair in _eventDatas) {
        if (pair.Value.isEvent) {
          list.Add(pair.Value);
        }
      }
      // List.Sort is not stable, so entries with equal Order may come out in any order.
      list.Sort((x, y) => { return x.config.Order.CompareTo(y.config.Order); });
      eventDataList = list.ToArray();
      
      var allList = _eventDatas.getValuesList();
      allList.Sort((x, y) => { return x.config.Order.CompareTo(y.config.Order); });
      allEventDataList = allList.ToArray();

      // Runs after the arrays exist, because updateOfflineDuration returns early while
      // allEventDataList is null.
      updateOfflineDuration();
      
      cacheUserData();
    }
  }
  
  public override void CleanCacheData() {
  }
  
  public override void SaveCacheData() {
    foreach (var pair in _eventDatas) {
      pair.Value.toDictionary();
    }
    
    base.SaveCacheData();
  }
  #endregion
    
  #region Cache
  /// <summary>
  /// Replaces the whole "list" entry with one dictionary per record, in dictionary enumeration
  /// order.
  /// </summary>
  public void cacheUserData() {
    var saveList = new List<object>();
    foreach (var pair in _eventDatas) {
      saveList.Add(pair.Value.toDictionary());
    }
    _userData["list"] = saveList;
  }

  public bool unlockEventById(int id) {
    // The dictionary indexer throws KeyNotFoundException for an unknown id.
    var eventData = _eventDatas[id];
    
    return unlockEvent(eventData);
  }
  
  /// <summary>
  /// Returns true only when the event is not coming soon and is currently Lock, in which case
  /// eventUnlock has been called.
  /// </summary>
  public bool unlockEvent(EventData eventData) {
    if (eventData.isComingSoon) {
      return false;
    }

    if (eventData.status != EventStatus.Lock) {
      return false;
    }

    eventData.eventUnlock();
    
    return true;
  }
  
  /// <summary>
  /// Linear scan by config Key that returns the first match in dictionary order, or null.
  /// </summary>
  public EventData getEventData(string key) {
    foreach (var pair in _eventDatas) {
      if (pair.Value.config.Key == key) {
        return pair.Value;
      }
    }

    return null; 
  }

  public void cleanUIData() {
    foreach (var pair in _eventDatas) {
      pair.Value.uiData = null;
    }
  }

  /// <summary>
  /// Non-events, and events in OK status, add the time since their stamp to offlineDuration. For
  /// example, a stamp of 1000, a server time of 1300 and a duration of 50 give 350. A stamp of 0
  /// counts as no stamp and adds 0. Every other event has both values reset. Without an effective
  /// NTP time nothing changes.
  /// </summary>
  public void updateOfflineDuration() {
    if (allEventDataList == null) {
      return;
    }
    
    if (!NTPManger.Instance.isEffective) {
      return;
    }

    var serverTime = NTPManger.Instance.time;
    foreach (var data in allEventDataList) {
      if (!data.isEvent || (data.isEvent && data.status == EventStatus.OK)) {
        var lastOfflineTime = data.lastOfflineTime;
        if (lastOfflineTime == 0) {
          lastOfflineTime = serverTime; 
        }
        data.offlineDuration += serverTime - lastOfflineTime;
        data.lastOfflineTime = 0;
      }
      else {
        data.offlineDuration = 0;
        data.lastOfflineTime = 0;
      }
      Debug.Log(String.Format("EventDataHandler.updateOfflineDuration:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}",
                               data.config.Key, data.offlineDuration, data.lastOfflineTime));
    }
    
    SaveCacheData();
  }

  /// <summary>
  /// Stamps the current server time on the same set of entries that updateOfflineDuration
  /// accumulates for, and sets the others to 0. Does nothing without an effective NTP time.
  /// </summary>
  public void updateLastOfflineTime() {
    if (allEventDataList == null) {
      return;
    }
    
    if (!NTPManger.Instance.isEffective) {
      return;
    }

    var serverTime = NTPManger.Instance.time;
    foreach (var data in allEventDataList) {
      if (!data.isEvent || (data.isEvent && data.status == EventStatus.OK)) {
        data.lastOfflineTime = serverTime;
      }
      else {
        data.lastOfflineTime = 0;
      }
      Debug.Log(String.Format("EventDataHandler.updateLastOfflineTime:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}",
                               data.config.Key, data.offlineDuration, data.lastOfflineTime));
    }
    SaveCacheData();
  }
  #endregion

}
