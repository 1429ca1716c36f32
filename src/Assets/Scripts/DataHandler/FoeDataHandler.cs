/*
 * Loads the foe table from JSON: the base class parses the asset into _config, which FoeConfigRoot
 * then wraps.
 */
using UnityEngine;

public class FoeDataHandler : DataHandler<FoeDataHandler> {
  #region InitData
  //策划表
  public FoeConfigRoot configRoot { get; private set; }
  #endregion
  
  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "foe.json";
  }
 
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new FoeConfigRoot(_config);
  }
  
  #endregion
}
