/*
 * Double-precision helpers, mostly thin wrappers over System.Math, some as extension methods, plus
 * epsilon tests for zero.
 */
using System;

/// <summary>
/// 双精度数学运算
/// </summary>
public static class Mathd
{
    /// <summary>
    /// 用于判断双精度零界点
    /// </summary>
    public const double Epsilon = 1e-6;

    public static double Floor(this double value)
    {
        return Math.Floor(value);
    }

    public static double Ceil(this double value)
    {
        return Math.Ceiling(value);
    }

    public static double Ceiling(double value)
    {
        return Math.Ceiling(value);
    }

    /// <summary>
    /// AwayFromZero makes 2.5 round to 3 and -2.5 to -3, where Math.Round's default banker's
    /// rounding would give 2 and -2.
    /// </summary>
    public static double Round(double value)
    {
        return Math.Round(value, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// 四舍五入到 digits 位小数
    /// </summary>
    public static double Round(double value, int digits)
    {
        // Example: Round(1.25, 1) gives 1.3 rather than 1.2.
        return Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }

    public static double Min(double a, double b)
    {
        return Math.Min(a, b);
    }

    public static double Max(double a, double b)
    {
        return Math.Max(a, b);
    }

    public static double Pow(double x, double y)
    {
        return Math.Pow(x, y);
    }

    /// <summary>
    /// 是否不大于 0（含误差）
    /// </summary>
    public static bool isZero(this double value)
    {
        // Negative values count as zero here, so -5.0 returns true; isAbsZero is the two-sided
        // test.
        return value < Epsilon;
    }

    /// <summary>
    /// 绝对值是否为 0（含误差）
    /// </summary>
    public static bool isAbsZero(this double value)
    {
        // True only inside (-1e-6, 1e-6): 5e-7 and -5e-7 pass, 2e-6 does not.
        return Math.Abs(value) < Epsilon;
    }
}
