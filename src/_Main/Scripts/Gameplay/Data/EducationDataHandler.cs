/// <summary>
/// 教育(主玩法)数据的物品类型：资源的固定id
/// </summary>
public class EducationDataHandler
{
    public enum OBJECT_TYPE
    {
        resourceGem = 2,
        resourceKey1 = 8,
        resourceKey2 = 9,
    }
}
