/*
 * Keeps an invitable friend's invite token, taken from the "id" field, and its name. Invited is a
 * plain flag that Reload never changes.
 */
using System.Collections.Generic;

// Facebook 可邀请好友 (Graph API: id为邀请token, name, picture)
public class FacebookInvitableFriendData
{
    public string Token { get; private set; }

    public string Name { get; private set; }

    // 已发送邀请
    public bool Invited;

    public void Reload(Dictionary<string, object> userData)
    {
        Token = DictionaryConvert.stringValue(userData, "id");
        Name = DictionaryConvert.stringValue(userData, "name");
    }
}
