/*
 * Loads the hero table from JSON, then merges saved hero data with it in a HeroDataRoot. It
 * replaces _userData with the cache dictionary that root produces, so base-class saves write the
 * root's form.
 */
using UnityEngine;

public class HeroDataHandler : DataHandler<HeroDataHandler> {
  #region InitData
  //策划表
  public HeroConfigRoot configRoot { get; private set; }
  
  //读表，整合策划表并填充Cache数据
  public HeroDataRoot dataRoot { get; private set; }
  #endregion
  
  #region Handler
  protected override void OnInit() {
    _configRelativeURL = "hero.json";
    _tableName = "hero";
  }
 
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new HeroConfigRoot(_config);
  }

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    dataRoot = new HeroDataRoot();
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
