/*
 * Loads user.json and the user table into one GameUserData, feeding it the config's "config"
 * section and the stored data, and writes it back as a dictionary on save. GetUserLevelConfig
 * reads the "levels" map under "config" straight from the config.
 */
using System.Collections.Generic;

public sealed class UserDataHandler : DataHandler<UserDataHandler>
{
    private GameUserData _gameUserData;

    public GameUserData GameUserData
    {
        get { return _gameUserData; }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "user.json";
        _tableName = "user";
        _gameUserData = new GameUserData();
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        _gameUserData.reloadConfig(_config.dictionaryValue("config"));
        _gameUserData.reloadData(_userData);
    }

    public Dictionary<string, object> GetUserLevelConfig()
    {
        var config = _config.dictionaryValue("config");
        return config.dictionaryValue("levels");
    }

    public override void CleanCacheData()
    { }

    public GameUserData GetCacheData()
    {
        return _gameUserData;
    }

    public override void SaveCacheData()
    {
        _userData = this.GameUserData.toDictionary();
        base.SaveCacheData();
    }
}
