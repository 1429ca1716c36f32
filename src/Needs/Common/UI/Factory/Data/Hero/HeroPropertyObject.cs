/// <summary>
/// Tracks one hero stat as three keyed multiply objects: base, base rate and max, each exposing a
/// result. Changing base or base rate recomputes the max object's "base" entry as the product of
/// their results. With a base result of 100 and a rate result of 1.5, that entry becomes 150. Other
/// max keys are set directly through setMax.
/// </summary>
public class HeroPropertyObject
{
	public MultiplyObjectByDouble baseValue;
	public MultiplyObjectByDouble baseRateValue;
	public MultiplyObjectByDouble maxValue;

	public double baseResult { get { return this.baseValue.result; } }
	public double baseRateResult { get { return this.baseRateValue.result; } }
	public double maxResult { get { return this.maxValue.result; } }

	public HeroPropertyObject ()
	{
		this.baseValue = new MultiplyObjectByDouble (0, 5);
		this.baseRateValue = new MultiplyObjectByDouble (0, 5);
		this.maxValue = new MultiplyObjectByDouble (0, 5);
	}

	public void setBase (string key, double value, bool byAdd = false)
	{
		this.baseValue.set (key, value, byAdd);
		// Any value a caller stores in max under the key "base" is replaced here on the next base
		// or rate change.
		this.setMax ("base", this.baseValue.result * this.baseRateValue.result);
	}

	public void setBaseRate (string key, double value, bool byAdd = false)
	{
		this.baseRateValue.set (key, value, byAdd);
		this.setMax ("base", this.baseValue.result * this.baseRateValue.result);
	}

	public void setMax (string key, double value, bool byAdd = false)
	{
		this.maxValue.set (key, value, byAdd);
	}

	public double getBase (string key)
	{
		return this.baseValue.get (key);
	}

	public double getBaseRate (string key)
	{
		return this.baseRateValue.get (key);
	}

	public double getMax (string key)
	{
		return this.maxValue.get (key);
	}

	public void clear ()
	{
		this.baseValue.clear ();
		this.baseRateValue.clear ();
		this.maxValue.clear ();
	}
}
