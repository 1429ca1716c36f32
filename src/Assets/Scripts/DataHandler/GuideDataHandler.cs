/*
 * Tracks tutorial guides using three sources: the protobuf guide table, per-guide progress records
 * stored in user data under the guide id as a string, and live GuideData objects for guides not
 * yet complete. On load it first makes sure every non-discarded guide has a record, then builds
 * the live list sorted by Order. A running guide is held in CurrentGuideData with IsGuiding set.
 * Its trigger and complete counters are saved either when it triggers or when it stops, depending
 * on its config flags. Static helpers post check notifications only for guides whose saved record
 * is not complete.
 */
using System.Collections.Generic;
using GameLib.NotificationCenter;
using UnityEngine;

/// <summary>
/// Ids checked by the static PostNotficationGuideN helpers below, one helper per constant.
/// </summary>
public class GuideId {
  public const int GuideId1 = 1;
  public const int GuideId2 = 2;
  public const int GuideId3 = 3;
  public const int GuideId4 = 4;
  public const int GuideId7 = 7;
  public const int GuideId10 = 10;
  public const int GuideId11 = 11;
  public const int GuideId12 = 12;
  public const int GuideId13 = 13;
  public const int GuideId14 = 14;
  public const int GuideId15 = 15;
  public const int GuideId16 = 16;
}

/// <summary>
/// Names posted through NotificationCenter; each value equals its constant's name.
/// </summary>
public class GuideNotification {
  public const string PopupWindowOnShowNotification = "PopupWindowOnShowNotification";     //SceneLayer界面完全显示完后发送通知
  public const string PopupWindowOnHideNotification = "PopupWindowOnHideNotification";     //SceneLayer界面完全消失后发送通知
  public const string PopupWindowWillHideNotification = "PopupWindowWillHideNotification";
  public const string TouchGuideLayerMaskNotification = "TouchGuideLayerMaskNotification";     //点击GuideLayer以外
  public const string BackHomeGuideCheckNotification = "BackHomeGuideCheckNotification";      //首页调用 触发任何类型引导 处理引导

  public const string GuideStepInTouchBlockButtonNotification = "GuideStepInTouchBlockButtonNotification";      //引导步骤中会阻挡点击，设置Button Active = false ;
  
  //触发新引导
  public const string Guide1CheckNotification     = "Guide1CheckNotification";
  public const string Guide2CheckNotification     = "Guide2CheckNotification";
  public const string Guide3CheckNotification     = "Guide3CheckNotification";
  public const string Guide4CheckNotification     = "Guide4CheckNotification";
  public const string Guide5CheckNotification     = "Guide5CheckNotification";
  public const string Guide7CheckNotification     = "Guide7CheckNotification";
  public const string Guide8CheckNotification     = "Guide8CheckNotification";
  public const string Guide9CheckNotification     = "Guide9CheckNotification";
  public const string Guide10CheckNotification    = "Guide10CheckNotification";
  public const string Guide11CheckNotification    = "Guide11CheckNotification";
  public const string Guide12CheckNotification    = "Guide12CheckNotification";
  public const string Guide13CheckNotification    = "Guide13CheckNotification";
  public const string Guide14CheckNotification    = "Guide14CheckNotification";
  public const string Guide15CheckNotification    = "Guide15CheckNotification";
  public const string Guide16CheckNotification    = "Guide16CheckNotification";
  
  public const string GuideTouchGameResultsBackBtnNotification    = "GuideTouchGameResultsBackBtnNotification";
  public const string GuideTouchGameResultsUnlockBtnNotification  = "GuideTouchGameResultsUnlockBtnNotification";
  public const string GuideTouchGameEntryTalentBtnNotification    = "GuideTouchGameEntryTalentBtnNotification";
  public const string GuideTouchGameEntryWeaponBtnNotification  = "GuideTouchGameEntryWeaponBtnNotification";
  public const string GuideTouchGameEntryChapterBtnNotification   = "GuideTouchGameEntryChapterBtnNotification";

  public const string GuideTouchTalentUpgradeBtnNotification      = "GuideTouchTalentUpgradeBtnNotification";
  public const string GuideTouchGameEntryStartBtnNotification     = "GuideTouchGameEntryStartBtnNotification";

  public const string GuideTouchCanUnlockWeaponBtnNotification    = "GuideTouchCanUnlockWeaponBtnNotification";
  public const string GuideTouchCanWeaponBtnNotification          = "GuideTouchCanWeaponBtnNotification";
  public const string GuideTouchWeaponGrowthUnlockBtnNotification = "GuideTouchWeaponGrowthUnlockBtnNotification";
  public const string GuideTouchWeaponGrowthUnlockCloseBtnNotification = "GuideTouchWeaponGrowthUnlockCloseBtnNotification";
  public const string GuideTouchWeaponGrowthCloseBtnNotification  = "GuideTouchWeaponGrowthCloseBtnNotification";

  public const string GuideEnemyNearHeroNotification              = "GuideEnemyNearHeroNotification";

  public const string GuideRightAttacBtnkNotification             = "GuideRightAttacBtnkNotification";

  public const string GuideTouchChapterBtnNotification            = "GuideTouchChapterBtnNotification";
  public const string GuideTouchWeaponBtnNotification             = "GuideTouchWeaponBtnNotification";
  
  public const string GuideTouchGameEntryClanBtnNotification      = "GuideTouchGameEntryClanBtnNotification";
  public const string GuideTouchGameEntryClanCellBtnNotification  = "GuideTouchGameEntryClanCellBtnNotification";
  
  public const string GuideTouchGameEntryGongfuBtnNotification    = "GuideTouchGameEntryGongfuBtnNotification";
  public const string GuideTouchGameLearnGongfuBtnNotification    = "GuideTouchGameLearnGongfuBtnNotification";

  public const string GuideTouchGameEntryMissionBtnNotification    = "GuideTouchGameEntryMissionBtnNotification";
  public const string GuideTouchGameStartMissionBtnNotification    = "GuideTouchGameStartMissionBtnNotification";

  public const string GuideTouchGotoChapterBtnNotification    = "GuideTouchGotoChapterBtnNotification";
  
  public const string GuideTouchChestBtnNotification          = "GuideTouchChestBtnNotification";
  public const string GuideTouchOpenChestBtnNotification      = "GuideTouchOpenChestBtnNotification";
  
  public const string GuideTouchRankRewardBtnNotification      = "GuideTouchRankRewardBtnNotification";
}

internal sealed class GuideDataHandler : DataHandler<GuideDataHandler> {
  /// <summary>
  /// Holds live data only for non-discarded guides whose record was incomplete at load, sorted by
  /// config Order. Stopping a completed guide does not remove it from this list.
  /// </summary>
  public ExtendList<GuideData> GuideDataList {
    get;
    private set;
  }
  
  /// <summary>
  /// Cleared by StopGuideData and CleanCacheData; PostNotification drops notifications while this
  /// is false.
  /// </summary>
  public bool IsGuiding;

  /// <summary>
  /// The guide now running. StopGuideData and SaveGuideToDataBase act on it, and the latter
  /// requires it to be non-null.
  /// </summary>
  public GuideData CurrentGuideData;

  /// <summary>
  /// Relies on CurrentGuideData being set whenever IsGuiding is true; IsGuide8 below follows the
  /// same rule.
  /// </summary>
  public bool IsGuide1 {
    get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 1; }
  }

  public bool IsGuide8
  {
    get { return IsGuiding && CurrentGuideData.GuideConfig.Id == 8; }
  }

  /// <summary>
  /// Guide table keyed by id, set in OnLoadConfig. Every lookup reads it, so the config must load
  /// before user data.
  /// </summary>
  private GuideConfigRoot _guideConfigRoot;
  
  public const string USERNAMEKEY = "<USERNAME>";
  /// <summary>
  /// Starts with the USERNAMEKEY token mapped to an empty string.
  /// </summary>
  public Dictionary<string, object> IconDictionary = new Dictionary<string, object>() {
      {GuideDataHandler.USERNAMEKEY,""},
  };
  
  #region Handler

  protected override void OnInit() {
    _configRelativeURL = "guide.bytes";
    _tableName = "guide";
    GuideDataList = new ExtendList<GuideData>();
    CurrentGuideData = null;
    isProtobuf = true;
  }
  
  /// <summary>
  /// Resets the running state and stops and drops every live guide. Saved progress in user data is
  /// left untouched.
  /// </summary>
  public override void CleanCacheData() {
    CurrentGuideData = null;
    IsGuiding = false;
    foreach (var guideData in GuideDataList.ToArray)
    {
      guideData.Stop();
    }
    GuideDataList.Clear();
  }

  protected override void OnLoadConfig(TextAsset textAsset) {
    base.OnLoadConfig(textAsset);
    _guideConfigRoot = GuideConfigRoot.Parser.ParseFrom(textAsset.bytes);
  }
  
  /// <summary>
  /// Records are created and repaired first, because InitConfig reads each guide's record to build
  /// its live data.
  /// </summary>
  protected override void OnLoadUserData() {
    CheckReloadLocalAndServerData();
    InitGuideDataList();
  }
  #endregion

  #region Config
  public GuideConfig GetGuideConfig(int guideId)
  {
    // Looks the guide up by id, with null as the fallback when the id is absent.
    return _guideConfigRoot.Config.objectValue(guideId, (GuideConfig)null);
  }
  
  #endregion

  #region Cache
  
  public void CheckNotSaveCanSave(GuideConfig config) {
    if(config == null)
      return;

    if (config.NotSave) {
      var guideId = config.Id;
      GetGuideComplete(guideId);
    }
  }

  /// <summary>
  /// Raises each live guide's counters by its limits so every one reaches its CompleteLimit. For
  /// example, limit 1 and count 0 give count 1 and complete true. Records are written with false
  /// per guide, then saved once after the loop.
  /// </summary>
  public void TestCompleteAllGuide() {
    foreach (var guideData in GuideDataList.ToArray) {
      var data = _userData.dictionaryValue(guideData.GuideConfig.Id.ToString(), (Dictionary<string,object>)null);

      guideData.CompleteCount += guideData.GuideConfig.CompleteLimit;
      guideData.TriggerCount += guideData.GuideConfig.Trigger.Limit;
      guideData.Complete = guideData.CompleteCount >= guideData.GuideConfig.CompleteLimit;

      data["triggerCount"] = guideData.TriggerCount;
      data["completeCount"] = guideData.CompleteCount;
      data["complete"] = guideData.Complete;
      SetUserData(guideData.GuideConfig.Id.ToString(), data, false);
      // Re-syncs the live object from the record that was just updated.
      guideData.ReloadData(data);

      guideData.Stop();
    }
    SaveUserData();
  }

  /// <summary>
  /// Checks only the live list, which was built from guides incomplete at load. An empty list gives
  /// true.
  /// </summary>
  public bool CheckAllGuideComplete() {
    var complete = true;
    foreach (var guideData in GuideDataList.ToArray) {
      if (!guideData.Complete) {
        complete = false;
        break;
      }
    }

    return complete;
  }
  
  /// <summary>
  /// Returns the saved record for the id, or null. Callers change the returned dictionary and then
  /// pass it back to SetUserData.
  /// </summary>
  public Dictionary<string, object> GetGuideData(int guideId) {
    return _userData.dictionaryValue(guideId.ToString(), (Dictionary<string,object>)null);
  }
  
  /// <summary>
  /// Linear scan of the live list. Returns null for a guide that was already complete or discarded
  /// at load.
  /// </summary>
  public GuideData GetGuideInstanceData(int guideId) {
    foreach (var guideData in GuideDataList.ToArray) {
      if (guideData.GuideConfig.Id == guideId) {
        return guideData;
      }
    }

    return null;
  }

  /// <summary>
  /// False when the guide has no record or the record lacks a complete key.
  /// </summary>
  public bool GetGuideComplete(int guideId) {
    var data = GetGuideData(guideId);
    if (data == null) {
      return false;
    }

    return data.boolValue("complete", false);
  }

  public bool HadAreaIntensifyGuide() {
    return false;
  }
  #endregion

  #region GuideHelper

  /// <summary>
  /// When a trigger completes, counters are saved here only if the current guide's config sets
  /// TriggerToSaveData; the save acts on CurrentGuideData, not on the guide passed in.
  /// </summary>
  public void CheckGuideTrigger(GuideData guideData) {
    var complete = guideData.CheckGuideTriggere();

    if (complete) {
      // Trigger Default
      if (CurrentGuideData != null &&
          CurrentGuideData.GuideConfig != null &&
          CurrentGuideData.GuideConfig.TriggerToSaveData) {
        SaveGuideToDataBase();
      }
    }
  }
  
  /// <summary>
  /// Does nothing when no guide is running. Otherwise it hides the guide layer and may save
  /// counters. It then reloads the live data so Complete reflects the save, stops the guide if
  /// complete, and clears the running state.
  /// </summary>
  public void StopGuideData() {
    if (CurrentGuideData == null) {
      return;
    }

    Global.Instance.HiddenGuideLayerNode();
    
    // Stop Default
    
    if (!CurrentGuideData.GuideConfig.TriggerToSaveData) {
      if (!CurrentGuideData.GuideConfig.CheckLastStepToSaveData) {
        SaveGuideToDataBase();
      }
      else {
        if (CurrentGuideData.IsLastStep) {
          SaveGuideToDataBase();
        }
      }
    }
    
    // Reloads from the record because SaveGuideToDataBase may have just changed the complete flag
    // there.
    var data = GetGuideData(CurrentGuideData.GuideConfig.Id);
    CurrentGuideData.ReloadData(data);
    
    if (CurrentGuideData.Complete) {
      CurrentGuideData.Stop();
    }

    CheckNotSaveCanSave(CurrentGuideData.GuideConfig);

    CurrentGuideData = null;
    IsGuiding = false;
  }
  
  /// <summary>
  /// After stopping the guide, hands control back to the user and queues and triggers the guide
  /// unlock animation.
  /// </summary>
  public void EndGuideData() {
    StopGuideData();
    Global.Instance.controlType = GlobalControlType.User;
    PopupManager.Instance.AddAnimation(AnimationOption.GuideUnlockSystem);
    PopupManager.Instance.TriggerAniOption();
  }

  public void SaveCompleteGuideDataWithGuideId(int guideId) {
    var guideData = GetGuideInstanceData(guideId);
    if (guideData == null) {
      return;
    }

    var complete = GetGuideComplete(guideId);
  }
  
  public void StepCompleteGuideData(GuideData guideData, int stepId) {
    StepCompleteGuideDataById(guideData.GuideConfig.Id, stepId);
  }

  /// <summary>
  /// Ignores id 0 and guides without a record. Otherwise it stores the reached step, sets isUpload
  /// to false and writes the record back with the flag true.
  /// </summary>
  public void StepCompleteGuideDataById(int guideId, int stepId) {
    if (guideId == 0) {
      return;
    }

    var data = GetGuideData(guideId);
    if (data == null) {
      return;
    }
    
    data["stepId"] = stepId;
    data["isUpload"] = false;
    SetUserData(guideId.ToString(), data, true);
  }

  /// <summary>
  /// Guides flagged NotSave keep no counters. Otherwise each call adds one trigger and one
  /// completion, and the guide is complete once completions reach CompleteLimit. For example, limit
  /// 2 gives 0→1 not complete, then 1→2 complete. The current guide's record must exist.
  /// </summary>
  private void SaveGuideToDataBase() {
    if (!CurrentGuideData.GuideConfig.NotSave) {
    var data = _userData.dictionaryValue(CurrentGuideData.GuideConfig.Id.ToString(), (Dictionary<string,object>)null);

    CurrentGuideData.CompleteCount++;
    CurrentGuideData.TriggerCount++;
    CurrentGuideData.Complete = CurrentGuideData.CompleteCount >= CurrentGuideData.GuideConfig.CompleteLimit;

    data["triggerCount"] = CurrentGuideData.TriggerCount;
    data["completeCount"] = CurrentGuideData.CompleteCount;
    data["complete"] = CurrentGuideData.Complete;
    SetUserData(CurrentGuideData.GuideConfig.Id.ToString(), data, true);
    }
  }

  /// <summary>
  /// Only forwards a status update while a guide is running and set.
  /// </summary>
  public void UpdateGuideStepStatus() {
    if (!IsGuiding) {
      return;
    }
    
    if (CurrentGuideData != null) {
      CurrentGuideData.UpdateStatus();
    }
  }
  #endregion  
  
  #region Private

  /// <summary>
  /// 检查本地保存的Guide数据和ServerData里的是否一致
  /// 如果找不到说明没做过，直接初始化，否则检查是否有修复过的Bug
  /// </summary>
  private void CheckReloadLocalAndServerData() {
    // Tracks whether anything changed so that user data is saved at most once for the whole pass.
    bool needSave = false;
    foreach (var pair in _guideConfigRoot.Config) {
      var config = pair.Value;
      // Discarded guides never get a record and are also skipped by InitConfig.
      if (config.Discard) {
        continue;
      }
      
      var guideId = (int)config.Id;
      var serverData = _userData.dictionaryValue(guideId.ToString(), (Dictionary<string, object>)null);
      bool localSave = false;
      // A guide with no record starts with zero counters, step 0 and not complete.
      if (serverData == null) {
        serverData = new Dictionary<string, object>() {
            {"id", guideId},
            {"triggerCount", 0},
            {"completeCount", 0},
            {"stepId", 0},
            {"complete", false}
        };
        localSave = true;
      }
      
      if (!serverData.boolValue("complete", false)) {
        // Marks the guide complete when any guide listed in its RelevanceIds already has a
        // complete record.
        if(CheckRelevanceCanComplete(config)) {
          // Bug 导致关联引导缺失
          serverData["complete"] = true;
          needSave = true;
        }

        if (CheckNotSaveCanComplete(config)) {
          serverData["complete"] = true;
          needSave = true;
        }
      }

      // Added only after the checks so a new record also gets the repairs. The key was absent, so
      // Add does not collide.
      if (localSave) {
        _userData.Add(guideId.ToString(), serverData);
        needSave = true;
      }
    }

    if (needSave) {
      SaveUserData();
    }
  }

  /// <summary>
  /// Stops and clears any earlier live guides so that a reload does not leave duplicates running.
  /// </summary>
  private void InitGuideDataList() {
    if (GuideDataList.Count > 0) {
      foreach (var guideData in GuideDataList.ToArray) {
        guideData.Stop();
      }
      GuideDataList.Clear();
    }
    
    InitConfig();
  }

  /// <summary>
  /// Builds a GuideData for every non-discarded guide from its record and config and keeps only the
  /// incomplete ones. After sorting by Order, it creates conditions in that order.
  /// </summary>
  private void InitConfig() {
    foreach (var pair in _guideConfigRoot.Config) {
      var config = pair.Value;
      if (config.Discard) {
        continue;
      }

      var guideId = config.Id;
      var data = GetGuideData(guideId);
      var guideData = new GuideData();
      guideData.ReloadData(data);
      guideData.UpdateGuideConfig(config);
      guideData.Init();

      if (!guideData.Complete) {
        GuideDataList.Add(guideData);
      }
    }

    GuideDataList.Sort((x, y) => x.GuideConfig.Order.CompareTo(y.GuideConfig.Order));
    
    foreach (var guideData in GuideDataList.ToArray) {
      guideData.CreateCondition();
    }
  }

  /// <summary>
  /// True at the first related id whose record is complete; false when RelevanceIds is null or none
  /// is complete.
  /// </summary>
  private bool CheckRelevanceCanComplete(GuideConfig config) {
    if (config.RelevanceIds != null) {
      foreach (var id in config.RelevanceIds) {
        var data = _userData.dictionaryValue(id.ToString(), (Dictionary<string,object>)null);
      
        if (data != null && data.boolValue("complete", false)) {
          return true;
        }
      }
    }

    return false;
  }
  
  private bool CheckNotSaveCanComplete(GuideConfig config) {
    if(config == null)
      return false;

    var type = config.NotSave;
    return false;
  }
  
  #endregion
  
  #region Static
  /// <summary>
  /// Posts only while a guide is running, otherwise the notification is dropped.
  /// </summary>
  public static void PostNotification(string notificationName, object source=null, 
                                      object userInfo=null)
  {
    if (DataHandler<GuideDataHandler>.Instance.IsGuiding) {
      NotificationCenter.Default.Post(notificationName, source, userInfo);
    }
  }

  /// <summary>
  /// Each helper posts its check notification unless that guide's record is complete. A guide with
  /// no record counts as not complete.
  /// </summary>
  public static void PostNotficationGuide1() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId1)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide1CheckNotification);
  }

  public static void PostNotficationGuide2() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId2)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide2CheckNotification);
  }

  public static void PostNotficationGuide3() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId3)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide3CheckNotification);
  }

  public static void PostNotficationGuide4() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId4)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide4CheckNotification);
  }
 
  public static void PostNotficationGuide7() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId7)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide7CheckNotification);
  }
  
  public static void PostNotficationGuide10() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId10)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide10CheckNotification);
  }
  
  public static void PostNotficationGuide11() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId11)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide11CheckNotification);
  }
  
  public static void PostNotficationGuide12() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId12)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide12CheckNotification);
  }

  /// <summary>
  /// Passes chapterId as the notification's userInfo, as PostNotficationGuide16 also does.
  /// </summary>
  public static void PostNotficationGuide13(int chapterId) {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId13)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide13CheckNotification, null, chapterId);
  }
  
  public static void PostNotficationGuide14() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId14)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide14CheckNotification);
  }
  
  public static void PostNotficationGuide15() {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId15)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide15CheckNotification);
  }
  
  public static void PostNotficationGuide16(int chapterId) {
    if (DataHandler<GuideDataHandler>.Instance.GetGuideComplete(GuideId.GuideId16)) {
      return;
    }

    NotificationCenter.Default.Post(GuideNotification.Guide16CheckNotification, null, chapterId);
  }
  #endregion
}
