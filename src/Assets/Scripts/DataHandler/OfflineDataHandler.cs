/*
 * Loads the offline config from JSON into an OfflineConfig, then rebuilds OfflineData from saved
 * user data against it. _userData is replaced with that data's cache form. The config must load
 * first because reloadData takes offlineConfig.
 */
using UnityEngine;

public sealed class OfflineDataHandler : DataHandler<OfflineDataHandler> {
  #region InitData
  //策划表
  public OfflineConfig offlineConfig { get; private set; }

  //服务端数据
  public OfflineData offlineData { get; private set; }
  #endregion
  
  #region UserData
  public double originOfflineAddGold;
  public double offlineAddGold;
  public int resourceGoldKey;
  #endregion
  
  #region Handler
  protected override void OnInit() {
    _configRelativeURL = "offline.json";
    _tableName = "offline";
  }

  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    offlineConfig = new OfflineConfig();
    offlineConfig.reloadConfig(_config);
  }
  
  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    offlineData = new OfflineData();
    offlineData.reloadData(_userData, offlineConfig);
    _userData = offlineData.toCacheData();
  }
  #endregion
  
  #region Cache

  public override void CleanCacheData() {
  }
  
  public override void SaveCacheData() {
    offlineData.toCacheData();
    base.SaveCacheData();
  }
  #endregion
}
