/// <summary>
/// Handler signature passed a change amount and a showAni flag.
/// </summary>
public delegate void OnChangeAdditionalAttack(double change, bool showAni);
