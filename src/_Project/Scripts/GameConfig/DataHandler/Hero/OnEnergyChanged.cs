/// <summary>
/// Handler signature passed the energy value as a float.
/// </summary>
public delegate void OnEnergyChanged(float energy);
