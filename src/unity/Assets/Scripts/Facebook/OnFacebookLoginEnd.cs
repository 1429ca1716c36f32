/// <summary>
/// Parameterless callback when Facebook login ends; it carries no success flag.
/// </summary>
public delegate void OnFacebookLoginEnd();
