/// <summary>
/// Pairs one effect name with its value; both are set only by the constructor.
/// </summary>
public class GoodEvilEffectConfig
{
	public string effect {
		get;
		private set;
	}

	public float value {
		get;
		private set;
	}

	public GoodEvilEffectConfig (string effect, float value)
	{
		this.effect = effect;
		this.value = value;
	}
}
