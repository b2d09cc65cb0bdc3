using System.Collections.Generic;

/// <summary>
/// Keeps the asset bundles that finished loading and the load errors, both by bundle name.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
    public Dictionary<string, LoadedAssetBundle> LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
    public Dictionary<string, string> DownloadingErrors = new Dictionary<string, string>();

    /// <summary>
    /// Returns null with the error when the bundle failed, and null with no error while it is not
    /// loaded yet.
    /// </summary>
    public LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
    {
        if (DownloadingErrors.TryGetValue(assetBundleName, out error))
            return null;

        LoadedAssetBundle bundle;
        LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
        return bundle;
    }
}
