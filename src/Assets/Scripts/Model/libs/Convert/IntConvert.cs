/// <summary>
/// 整数转换与随机
/// </summary>
public static class IntConvert
{
    /// <summary>
    /// 游戏共用的随机数发生器，种子取自引擎的随机数：每次启动重新播种
    /// </summary>
    internal static readonly System.Random random = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));

    /// <summary>
    /// 随机下标 [0, count)，count 不大于 0 时为 0
    /// </summary>
    public static int toCCRandomIndex(this int count)
    {
        if (count <= 0)
        {
            return 0;
        }
        return random.Next(count);
    }

    /// <summary>
    /// 是否为未找到（IC.NotFound）
    /// </summary>
    public static bool isNotFound(this int value)
    {
        return value == IC.NotFound;
    }
}
