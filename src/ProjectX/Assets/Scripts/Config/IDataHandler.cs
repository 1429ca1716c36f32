/// <summary>
/// 数据模块：读取配置并存取用户数据
/// </summary>
public interface IDataHandler
{
    string tableName { get; }

    void LoadUserData();

    void ReloadUserData();

    void ReloadUserDataByPrefix();

    void ReloadConfigByPrefix();

    void ClearGameDataByPrefix();

    void SaveCacheData();

    void CleanCacheData();

    void DropDB();

    void ChangeLanguage();
}
