/*
 * Sends named gameplay events to AppsFlyer. Each public method passes its event name, followed by
 * alternating key and value strings, to Track. Ints and bools are turned into text first, so bools
 * arrive as "True" or "False". Track pairs the arguments into a dictionary and calls
 * AppsFlyer.sendEvent directly, with no initialization flag of its own.
 */
using System.Collections.Generic;
using AppsFlyerSDK;

// 游戏内打点统计(gt_*事件), 发送到AppsFlyer
public static class TransferManager
{
    // 广告按钮展示
    public static void gt_ad_button_show(string adType, string adScene)
    {
        // The keys are fixed for each event, and callers supply only the values.
        Track("gt_ad_button_show", "ad_type", adType, "ad_scene", adScene);
    }

    // 广告按钮点击
    public static void gt_ad_button_click(string adType, string adScene)
    {
        Track("gt_ad_button_click", "ad_type", adType, "ad_scene", adScene);
    }

    // 广告是否播放
    public static void gt_ad_show(string adType, string adScene, bool result)
    {
        Track("gt_ad_show", "ad_type", adType, "ad_scene", adScene, "result", result.ToString());
    }

    // 广告播放结束, 是否获得奖励
    public static void gt_ad_show_end(string adType, string adScene, bool result)
    {
        Track("gt_ad_show_end", "ad_type", adType, "ad_scene", adScene, "result", result.ToString());
    }

    // 奇遇选择
    public static void gt_ad_story(int adventureId, int choice)
    {
        // Both ids are ints and are sent as their decimal text.
        Track("gt_ad_story", "adventure_id", adventureId.ToString(), "choice", choice.ToString());
    }

    // 获得秘籍
    public static void gt_get_book(string bookName, string source, int count)
    {
        Track("gt_get_book", "book_name", bookName, "source", source, "count", count.ToString());
    }

    // 获得货币
    public static void gt_get_coins(string coinType, string source, int count, int total)
    {
        Track("gt_get_coins", "coin_type", coinType, "source", source, "count", count.ToString(), "total", total.ToString());
    }

    // 消耗道具
    public static void gt_cost_item(string itemType, string itemName, string mode, int count)
    {
        Track("gt_cost_item", "item_type", itemType, "item_name", itemName, "mode", mode, "count", count.ToString());
    }

    // 引导步骤
    public static void gt_guide(int guideId, string guideUuid)
    {
        Track("gt_guide", "guide_id", guideId.ToString(), "guide_uuid", guideUuid);
    }

    // 复活
    public static void gt_revive(string mode, int chapterId, string source)
    {
        Track("gt_revive", "mode", mode, "chapter_id", chapterId.ToString(), "source", source);
    }

    // 开始游戏
    public static void gt_start_play(string mode, int chapterId, string stageId, bool isContinue)
    {
        Track("gt_start_play", "mode", mode, "chapter_id", chapterId.ToString(), "stage_id", stageId, "is_continue", isContinue.ToString());
    }

    // 解锁系统
    public static void gt_unlock_system(string name)
    {
        Track("gt_unlock_system", "name", name);
    }

    // keyValues: key1, value1, key2, value2...
    private static void Track(string eventName, params string[] keyValues)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        // Walks the pairs and ignores an odd trailing key. For ["a","1","b"] the loop stops at i =
        // 2 because 3 is not below 3, which gives {a: "1"}.
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            // A repeated key keeps its last value, because assigning through the indexer
            // overwrites.
            values[keyValues[i]] = keyValues[i + 1];
        }
        // Null values are passed through to sendEvent unchanged.
        AppsFlyer.sendEvent(eventName, values);
    }
}
