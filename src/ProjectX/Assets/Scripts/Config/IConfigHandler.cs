/// <summary>
/// 配置模块：读取配置文件
/// </summary>
public interface IConfigHandler
{
    bool configLoaded { get; set; }

    bool loadAsync { get; set; }

    void LoadConfig();

    void ChangeLanguage();

    void RemoveDelegate();
}
