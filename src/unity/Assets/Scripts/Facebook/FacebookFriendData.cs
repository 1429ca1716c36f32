/*
 * Wraps one friend's Graph dictionary in a private copy, exposing Id and PictureUrl read from it.
 * Synced is kept inside that same dictionary, so Data carries it into the save.
 */
using System.Collections.Generic;

// Facebook 好友 (Graph API: id, name, picture)
public class FacebookFriendData
{
    private Dictionary<string, object> _data;

    public string Id { get; private set; }

    public string PictureUrl { get; private set; }

    // 已同步到服务器
    public bool Synced
    {
        get
        {
            return DictionaryConvert.boolValue(_data, "synced", false);
        }
        set
        {
            _data["synced"] = value;
        }
    }

    // 存档内容
    public Dictionary<string, object> Data
    {
        get
        {
            return _data;
        }
    }

    public void Reload(Dictionary<string, object> userData)
    {
        // The copy keeps later writes such as Synced out of the caller's dictionary.
        _data = new Dictionary<string, object>(userData);
        Id = DictionaryConvert.stringValue(_data, "id");
        PictureUrl = GraphUtil.DeserializePictureURL(_data);
    }

    // 好友信息有变化时更新, 返回是否有变化
    public bool CheckUpdate(Dictionary<string, object> userData)
    {
        string name = DictionaryConvert.stringValue(userData, "name");
        string pictureUrl = GraphUtil.DeserializePictureURL(userData);
        // Only name and picture URL are compared; a change in any other field returns false and
        // keeps the old data.
        if (name == DictionaryConvert.stringValue(_data, "name") && pictureUrl == PictureUrl)
        {
            return false;
        }
        // Reload replaces _data and would lose the synced entry, so it is read first and written
        // back after.
        bool synced = Synced;
        Reload(userData);
        Synced = synced;
        return true;
    }
}
