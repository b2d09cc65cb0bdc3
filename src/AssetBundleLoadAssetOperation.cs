/// <summary>
/// A bundle load that ends in one asset, or all of its assets.
/// </summary>
public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
	public abstract T GetAsset<T>() where T : UnityEngine.Object;

	public abstract T[] GetAllAsset<T>() where T : UnityEngine.Object;
}
