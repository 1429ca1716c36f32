/*
 * Offers guide 13 after repeated failures on a chapter whose id arrives in the notification.
 * CheckTrigger requires the weapon system to be unlocked, at least three stored failures for that
 * chapter, and a nonzero id from checkGuide13Trigger, which it stores in GuideData.ExtraData under
 * weaponId.
 */
using UnityEngine;
using EducationUI;
using GameLib.NotificationCenter;

public class Guide13Trigger : GuideTrigger
{
    private const string Guide13TriggerKey = "Guide13TriggerKey";
    private int _chapterId;
    public Guide13Trigger() {
        NotificationCenter.Default.Register("Guide13CheckNotification",
                         Guide13TriggerKey, BackHomeEvent);
    }

    void BackHomeEvent(NotificationMessage msg) {
        // Kept in a field so CheckTrigger, which takes no arguments, can build the per-chapter
        // key.
        _chapterId = ((object)msg.UserInfo).toInt(0);
        CheckCanOperation();//数据检测
    }

    protected override void ClearNotification()
    {
        NotificationCenter.Default.RemoveRegister("Guide13CheckNotification",
                    Guide13TriggerKey, BackHomeEvent);
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        if (EducationNode.Instance == null)
        {
            return;
        }
        if (!Global.Instance.IsEduScene())
        {
            return;
        }
        //以下判断条件
        if (!DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("weapon", null, false)) {
            return;
        }

        // The key embeds the chapter id, e.g. failChapterCountById5. A stored count of 2 returns
        // here; 3 or more goes on.
        if (Common.IntegerFromUserDefaults(string.Format("failChapterCountById{0}", _chapterId)) < 3) {
            return;
        }

        // Reached only after the unlock and count checks; an earlier return leaves ExtraData as it
        // was.
        GuideData.ExtraData.Clear();
        int weaponGisterUnionId = EducationNode.Instance.mainData.checkGuide13Trigger();
        // Zero is treated as no weapon, so nothing is stored.
        if (weaponGisterUnionId == 0) {
            return;
        }
        GuideData.ExtraData.Add("weaponId", weaponGisterUnionId);
        
        Triggered = true;
    }
}
