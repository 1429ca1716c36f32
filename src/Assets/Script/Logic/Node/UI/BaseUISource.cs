/*
 * Tracks loading of a set of UI packages through CacheManager and reports completion to a
 * UILoadCallback. Synced sources register every package without a load callback and finish at
 * once. Other sources let each package's load callback advance a shared counter until all packages
 * are counted.
 */
using FairyGUI;
using GameLib;

internal class BaseUISource : IUISource
{
    private bool _loaded;
    private bool _synced;
    private string[] _packages;
    private UILoadCallback _callback;
    private int _packageLoadedCount;

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public BaseUISource(bool synced, params string[] packages)
    {
        _synced = synced;
        _packages = packages;
    }

    public void Load(UILoadCallback callback)
    {
        _loaded = false;
        _callback = callback;
        _packageLoadedCount = 0;
        if (_synced) {
            foreach (var package in _packages) {
                CacheManager.AddPackage(package, null);
            }
            _loaded = true;
            _callback.Invoke();
            return;
        }
        foreach (var package in _packages) {
            CacheManager.AddPackage(package, new LoaderCallback(PackageLoadCallback));
        }
    }

    private void PackageLoadCallback(UnityEngine.Object asset)
    {
        _packageLoadedCount++;
        // The test is >= against the package count. In the non-synced path with an empty package
        // list no load callback arrives, so the callback is never invoked.
        if (_packageLoadedCount >= _packages.Length) {
            _loaded = true;
            _callback.Invoke();
        }
    }

    public void RemovePackage()
    {
        foreach (var package in _packages) {
            CacheManager.RemovePackage(package);
        }
    }
}
