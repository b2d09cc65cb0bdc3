/*
 * Pairs a loaded bundle with a reference count that starts at one.
 */
using UnityEngine;

public class LoadedAssetBundle
{
	public AssetBundle assetBundle;
	public int referencedCount;

	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		this.assetBundle = assetBundle;
		referencedCount = 1;
	}
}
