/*
 * Keeps named contributions to one value and folds them into a public result field whenever they
 * change. Each aggregator stores a key-to-value dictionary, a base value and an operation code
 * from UnitCalculate. Every set or clear recomputes result from the base by applying that
 * operation to every stored entry. The double and float versions can add onto an existing key; the
 * int and bool versions only overwrite. UnitBaseRangeConfig maps a rate onto a configured min–max
 * span.
 */
using System.Collections.Generic;

public class MultiplyObjectByDouble
{
    /// <summary>
    /// One contribution per key; setting a key again replaces its earlier value instead of adding a
    /// second entry.
    /// </summary>
    private Dictionary<string, double> _ps;
    /// <summary>
    /// Recomputed only by reset, so a value written here directly is lost on the next set or clear.
    /// </summary>
    public double result;
    private double _baseValue;
    private int _calculate;

    /// <summary>
    /// Calling reset here makes result equal the base before any set, e.g. 1.0 in the default
    /// multiply mode.
    /// </summary>
    public MultiplyObjectByDouble(double baseValue = 1.0, int calculate = UnitCalculate.Mul)
    {
        _baseValue = baseValue;
        _calculate = calculate;

        _ps = new Dictionary<string, double>();
        reset();
    }

    public void set(string key, double value, bool byAdd = false)
    {
        // With byAdd the new value is added to the stored one, and a missing key counts as 0; e.g.
        // stored 0.2, then set(key, 0.3, true) stores 0.5.
        _ps[key] = value + (byAdd ? get(key) : 0.0);
        reset();
    }

    public double get(string key)
    {
        // A key that was never set reads as 0.0, because TryGetValue leaves the default in place.
        double result = 0.0;
        _ps.TryGetValue(key, out result);
        return result;
    }

    /// <summary>
    /// Rebuilds result from scratch: with base 1.0, Mul and entries 1.5 and 2.0 it gives 3.0; with
    /// base 0, Add and the same entries it gives 3.5. Any other operation code leaves result at the
    /// base.
    /// </summary>
    void reset()
    {
        result = _baseValue;
        foreach (var pair in _ps)
        {
            if (_calculate == UnitCalculate.Add)
                result += pair.Value;
            else if (_calculate == UnitCalculate.Mul)
                result *= pair.Value;
        }
    }

    /// <summary>
    /// Dropping every entry puts result back to the base value.
    /// </summary>
    public void clear()
    {
        _ps.Clear();
        reset();
    }
}

/// <summary>
/// Float counterpart of the double aggregator, with the same set, get, reset and clear rules.
/// </summary>
public class MultiplyObjectByFloat
{
    private Dictionary<string, float> _ps;
    public float result;
    private float _baseValue;
    private int _calculate;

    public MultiplyObjectByFloat(float baseValue = 1f, int calculate = UnitCalculate.Mul)
    {
        _baseValue = baseValue;
        _calculate = calculate;

        _ps = new Dictionary<string, float>();
        reset();
    }

    public void set(string key, float value, bool byAdd = false)
    {
        _ps[key] = value + (byAdd ? get(key) : 0f);
        reset();
    }

    public float get(string key)
    {
        float result = 0f;
        _ps.TryGetValue(key, out result);
        return result;
    }

    void reset()
    {
        result = _baseValue;
        foreach (var pair in _ps)
        {
            if (_calculate == UnitCalculate.Add)
                result += pair.Value;
            else if (_calculate == UnitCalculate.Mul)
                result *= pair.Value;
        }
    }

    public void clear()
    {
        _ps.Clear();
        reset();
    }
}


/// <summary>
/// Integer version with overwrite-only set and no get; sums and products wrap on overflow in C#'s
/// default unchecked context.
/// </summary>
public class MultiplyObjectByInt
{
    private Dictionary<string, int> _ps;
    public int result;
    private int _baseValue;
    private int _calculate;

    public MultiplyObjectByInt(int baseValue = 1, int calculate = UnitCalculate.Mul)
    {
        _baseValue = baseValue;
        _calculate = calculate;

        _ps = new Dictionary<string, int>();
        reset();
    }

    public void set(string key, int value)
    {
        _ps[key] = value;
        reset();
    }

    void reset()
    {
        result = _baseValue;
        foreach (var pair in _ps)
        {
            if (_calculate == UnitCalculate.Add)
                result += pair.Value;
            else if (_calculate == UnitCalculate.Mul)
                result *= pair.Value;
        }
    }
}

/// <summary>
/// Boolean version: with Or and base false, result is true if any entry is true; with And and base
/// true, every entry must be true. With And and base false, result stays false. Any other code
/// leaves the base.
/// </summary>
public class MultiplyObjectByBool
{
    private Dictionary<string, bool> _ps;
    public bool result;
    private bool _baseValue;
    private int _calculate;

    public MultiplyObjectByBool(bool baseValue = false, int calculate = UnitCalculate.Or)
    {
        _baseValue = baseValue;
        _calculate = calculate;

        _ps = new Dictionary<string, bool>();
        reset();
    }

    public void set(string key, bool value)
    {
        _ps[key] = value;
        reset();
    }

    void reset()
    {
        result = _baseValue;
        foreach (var pair in _ps)
        {
            if (_calculate == UnitCalculate.Or)
                result = result || pair.Value;
            else if (_calculate == UnitCalculate.And)
                result = result && pair.Value;
        }
    }
}



/// <summary>
/// Integer operation codes; the aggregators in this file read only Add, Mul, Or and And.
/// </summary>
public class UnitCalculate
{
    // unit cost money
    public const int CostContainsBuy = 1;
    public const int CostIgnoreBuy = 2;
    // unit effect
    public const int EffectAddMultiply = 3;
    public const int EffectMultiplyPow = 4;

    public const int EffectMultiplyPowExtra = 11;
    // multiplyObject
    public const int Add = 5;
    public const int Mul = 6;
    public const int Or = 7;
    public const int And = 8;
    public const int Max = 9;

    public const int Time = 10;
}



/// <summary>
/// value(rate) interpolates linearly and does not clamp the rate: min 10, max 20 and rate 0.5 give
/// 15, while rate 2 gives 30.
/// </summary>
public class UnitBaseRangeConfig : NSWeightObject
{
    public double min { get; private set; }
    public double max { get; private set; }
    public double diff { get; private set; }

    public double value(float rate)
    {
        return diff * rate + min;
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        min = parameters.doubleValue("min");
        max = parameters.doubleValue("max");
        // diff is cached here so value does not subtract on every call.
        diff = max - min;
    }

    /// <summary>
    /// Fills the range without reading parameters and sets weight to 10 directly.
    /// </summary>
    public void initializeByData(double min, double max)
    {
        this.min = min;
        this.max = max;
        diff = this.max - this.min;
        weight = 10;
    }
}
