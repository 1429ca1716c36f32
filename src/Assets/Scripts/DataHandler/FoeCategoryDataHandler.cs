/*
 * Loads the foe category table from protobuf bytes into configRoot when the base handler supplies
 * the asset. It keeps no user data of its own.
 */
using UnityEngine;

public class FoeCategoryDataHandler : DataHandler<FoeCategoryDataHandler> {
  #region InitData
  //策划表
  public FoeCategoryConfigRoot configRoot { get; private set; }
  #endregion
  
  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "foeCategory.bytes";
    isProtobuf = true;
  }
 
  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = FoeCategoryConfigRoot.Parser.ParseFrom(textAsset.bytes);
  }
  #endregion
}
