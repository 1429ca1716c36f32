/// <summary>
/// 数据模块：读取配置并存取用户数据
/// </summary>
public interface IDataHandler
{
    /// <summary>
    /// Like every member here, takes no arguments and returns nothing, reporting no outcome.
    /// </summary>
    void ReloadUserData();

    void ReloadUserDataByPrefix();

    void ReloadConfigByPrefix();

    void ClearGameDataByPrefix();

    void DropDB();

    void ChangeLanguage();
}
