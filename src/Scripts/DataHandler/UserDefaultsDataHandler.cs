/*
 * Handler for an unencrypted "userDefaults" table with no config URL. DropDB replaces the data
 * with an empty dictionary and saves it at once.
 */
using Google.Protobuf;

using System.Collections.Generic;

internal sealed class UserDefaultsDataHandler : DataHandler<UserDefaultsDataHandler>
{
    public override bool supportEncrypt { get { return false; } }

    public override void DropDB()
    {
        _userData = new Dictionary<string, object>();
        SaveUserData();
    }

    protected override void OnInit()
    {
        _configRelativeURL = null;
        _tableName = "userDefaults";
        ReloadUserData();
    }
}
