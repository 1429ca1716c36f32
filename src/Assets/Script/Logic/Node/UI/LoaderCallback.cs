/// <summary>
/// Callback type that receives one UnityEngine.Object asset as its argument.
/// </summary>
public delegate void LoaderCallback(UnityEngine.Object asset);
