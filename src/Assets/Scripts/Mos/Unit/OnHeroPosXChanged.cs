/// <summary>
/// Callback signature taking a float horizontal position change, returning nothing.
/// </summary>
public delegate void OnHeroPosXChanged(float deltaX);
