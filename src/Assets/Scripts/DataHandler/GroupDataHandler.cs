/*
 * Loads the group table from JSON into configRoot. Its user-data load and save overrides only
 * defer to the base class, so it adds no state of its own.
 */
using UnityEngine;

public class GroupDataHandler : DataHandler<GroupDataHandler> {
  #region InitData
  //策划表
  public GroupConfigRoot configRoot { get; private set; }
  #endregion

  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "group.json";
  }
 
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new GroupConfigRoot(_config);
  }

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
  }
  #endregion
  
  #region Cache
  
  public override void SaveCacheData() {
    base.SaveCacheData();
  }
  #endregion
}
