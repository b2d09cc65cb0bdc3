/*
 * Loads one named asset from an asset bundle in two stages: Update asks the manager for the bundle
 * until it is available, then starts one async asset load. IsDone and both getters then report on
 * that single request. Once the request exists, Update stops polling for good.
 */
using UnityEngine;

public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
	protected string					assetBundleName;
	protected string					assetName;
	protected string					downloadingError;
	protected AssetBundleRequest		assetBundleRequest;

	public AssetBundleLoadAssetOperationFull(string assetBundleName, string assetName)
	{
		this.assetBundleName = assetBundleName;
		this.assetName = assetName;
	}

	public override T GetAsset<T>()
	{
		// Until the request has finished, callers get null rather than a partial result.
		if (assetBundleRequest != null && assetBundleRequest.isDone)
			return assetBundleRequest.asset as T;
		else
			return null;
	}
	public override T[] GetAllAsset<T>()
	{
		if (assetBundleRequest != null && assetBundleRequest.isDone)
			return assetBundleRequest.allAssets as T[];
		else
			return null;
	}

	// Returns true if more Update calls are required.
	public override bool Update()
	{
		// The request runs on its own once started, so no further polling is needed.
		if (assetBundleRequest != null)
			return false;

		LoadedAssetBundle bundle = AssetBundleManager.Instance.GetLoadedAssetBundle(assetBundleName, out downloadingError);
		if (bundle != null)
		{
			assetBundleRequest = bundle.assetBundle.LoadAssetAsync(assetName);
			return false;
		}
		else
		{
			// The bundle is not available yet, or it failed and downloadingError is set, so the
			// caller keeps calling Update.
			return true;
		}
	}

	public override bool IsDone()
	{
		// Return if meeting downloading error.
		// m_DownloadingError might come from the dependency downloading.
		if (assetBundleRequest == null && downloadingError != null)
		{
			Debug.LogError(downloadingError);
			return true;
		}

		return assetBundleRequest != null && assetBundleRequest.isDone;
	}
}
