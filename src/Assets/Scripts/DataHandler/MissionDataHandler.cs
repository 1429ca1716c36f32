/*
 * Loads the mission table from JSON and rebuilds a MissionDataRoot from the "mission" entry of
 * user data, which may be missing. The root's cache form is written back under "mission", and the
 * rest of user data is untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDataHandler : DataHandler<MissionDataHandler> {
  #region InitData
  //策划表
  public MissionConfigRoot configRoot { get; private set; }

  // 服务端数据
  public MissionDataRoot dataRoot { get; private set; }
  #endregion
  
  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "mission.json";
    _tableName = "mission";
  }

  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new MissionConfigRoot(_config);
  }

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    dataRoot = new MissionDataRoot();
    dataRoot.reloadData(_userData.dictionaryValue("mission", (Dictionary<string,object>)null), configRoot);
    _userData["mission"] = dataRoot.toCacheData();
  }
  #endregion
  
  #region Cache
  
  public override void SaveCacheData() {
    dataRoot.toCacheData();
    base.SaveCacheData();
  }
  #endregion
}
