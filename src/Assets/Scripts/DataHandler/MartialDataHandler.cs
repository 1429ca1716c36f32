/*
 * Loads the martial table from JSON, rebuilds a MartialDataRoot from all of the saved user data
 * against that table, and replaces _userData with the root's cache dictionary for later base-class
 * saves.
 */
using UnityEngine;

public class MartialDataHandler : DataHandler<MartialDataHandler> {
  #region InitData
  //策划表
  public MartialConfigRoot configRoot { get; private set; }

  // 服务端数据
  public MartialDataRoot dataRoot { get; private set; }
  #endregion
  
  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "martial.json";
    _tableName = "martial";
  }

  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new MartialConfigRoot(_config);
  }

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    
    dataRoot = new MartialDataRoot();
    dataRoot.reloadData(_userData, configRoot);
    _userData = dataRoot.toCacheData();
  }
  #endregion
  
  #region Cache
  
  public override void SaveCacheData() {
    dataRoot.toCacheData();
    base.SaveCacheData();
  }
  #endregion
}
