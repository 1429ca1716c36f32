/*
 * Loads the mail table from JSON and builds a MailDataRoot from the "mail" entry of user data,
 * which may be absent. The root's cache form is stored back under that key, and the other keys of
 * user data are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailDataHandler : DataHandler<MailDataHandler> {
  #region InitData
  //策划表
  public MailConfigRoot configRoot { get; private set; }

  // 服务端数据
  public MailDataRoot dataRoot { get; private set; }
  #endregion
  
  #region Handler
  protected override void OnInit() {
    _configRelativeURL = "mail.json";
    _tableName = "mail";
  }

  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    configRoot = new MailConfigRoot(_config);
  }

  protected override void OnLoadUserData() {
    base.OnLoadUserData();
    dataRoot = new MailDataRoot();
    dataRoot.reloadData(_userData.dictionaryValue("mail", (Dictionary<string,object>)null), configRoot);
    _userData["mail"] = dataRoot.toCacheData();
  }
  #endregion
  
  #region Cache
  
  public override void SaveCacheData() {
    dataRoot.toCacheData();
    base.SaveCacheData();
  }
  #endregion
}
