/// <summary>
/// Parameterless callback with no result, so it carries no success or failure.
/// </summary>
public delegate void OnLoginEnd();
