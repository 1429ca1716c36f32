/*
 * Holds the good-evil range table loaded from JSON and selects the row whose min..max range
 * contains the count of resource entry 5.
 */
using UnityEngine;

public class GoodEvilDataHandler : ConfigHandler<GoodEvilDataHandler> {
  #region Config Data
  public GoodEvilConfigRoot configRoot;
  #endregion

  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "goodevil.json";
  }
 
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new GoodEvilConfigRoot(_config);
  }
  
  #endregion
  
  #region Get
  /// <summary>
  /// Takes the first row in list order whose inclusive range holds the count, and falls back to the
  /// first row. For example, count 7 with ranges 0–5 and 6–10 picks the second row.
  /// </summary>
  public GoodEvilConfig getCurrentGoodEvilConfig() {
    GoodEvilConfig config = null;
    var heroResource = ResourceDataHandler.Instance.GetCacheData(5);
    var count = heroResource.count;

    foreach (var pair in configRoot.configList) {
      if (count >= pair.min && count <= pair.max) {
        config = pair;
        break;
      }
    }
    
    if (config == null) {
      config = configRoot.configList[0];
    }
    
    return config;
  }
  #endregion
}
