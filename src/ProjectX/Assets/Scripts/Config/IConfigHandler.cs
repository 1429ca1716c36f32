/// <summary>
/// 配置模块：读取配置文件
/// </summary>
public interface IConfigHandler
{
    void LoadConfig();

    void ChangeLanguage();
}
