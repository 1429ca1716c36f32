/// <summary>
/// 资源id
/// </summary>
public enum ResourceType
{
    Gold = 1,
}
