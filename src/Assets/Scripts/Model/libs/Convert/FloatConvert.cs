using System;

/// <summary>
/// 浮点数转换与随机
/// </summary>
public static class FloatConvert
{
    /// <summary>
    /// 用于判断浮点数零界点
    /// </summary>
    public const float Epsilon = 1e-6f;

    /// <summary>
    /// 随机数 [0, 1) 乘以 scale
    /// </summary>
    public static float toCCRandom01(float scale = 1f)
    {
        return (float)IntConvert.random.NextDouble() * scale;
    }

    /// <summary>
    /// 随机数 [-1, 1) 乘以 scale
    /// </summary>
    public static float toCCRandomMINUS11(float scale = 1f)
    {
        return ((float)IntConvert.random.NextDouble() * 2f - 1f) * scale;
    }

    /// <summary>
    /// 是否不大于 0（含误差）
    /// </summary>
    public static bool isZero(this float value)
    {
        return value < Epsilon;
    }

    /// <summary>
    /// 弧度转角度
    /// </summary>
    public static float toAngle(this float radian)
    {
        return radian * 180f / (float)Math.PI;
    }

    /// <summary>
    /// 角度转弧度
    /// </summary>
    public static float toRadian(this float angle)
    {
        return angle * (float)Math.PI / 180f;
    }
}
