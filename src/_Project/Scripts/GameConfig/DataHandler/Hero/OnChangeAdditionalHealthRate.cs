/// <summary>
/// Handler signature passed a rate change amount and a showAni flag.
/// </summary>
public delegate void OnChangeAdditionalHealthRate(double change, bool showAni);
