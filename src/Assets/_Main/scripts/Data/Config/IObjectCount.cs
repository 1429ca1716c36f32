/// <summary>
/// 有数量的物品实例
/// </summary>
public interface IObjectCount : IObject
{
    /// <summary>
    /// Quantity held, stored as a double rather than an integer.
    /// </summary>
    double count { get; }
}
