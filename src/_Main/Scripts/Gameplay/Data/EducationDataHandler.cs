/// <summary>
/// 教育(主玩法)数据的物品类型：资源的固定id
/// </summary>
public class EducationDataHandler
{
    /// <summary>
    /// Each member takes its value from a ResourceData constant, so casting between this enum and
    /// those ids keeps the same number.
    /// </summary>
    public enum OBJECT_TYPE
    {
        resourceGem = ResourceData.ResourceGem,
        resourceKey1 = ResourceData.ResourceKey1,
        resourceKey2 = ResourceData.ResourceKey2,
    }
}
