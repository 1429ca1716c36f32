/// <summary>
/// 用户数据的存储方式
/// </summary>
public enum DataSaveType
{
    // 存在 PlayerPrefs
    PlayerPref,
    // 存在数据库
    DB
}
