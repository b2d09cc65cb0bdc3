/*
 * Loads a scene from an asset bundle: Update asks the manager for the bundle until it is
 * available, then starts one additive or replacing async scene load. IsDone is true when that load
 * finishes, or when an error is reported before it starts.
 */
using UnityEngine;

public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
{
	protected string						assetBundleName;
	protected string						levelName;
	protected bool							isAdditive;
	protected string						downloadingError;
	protected AsyncOperation				request;

	public AssetBundleLoadLevelOperation(string assetbundleName, string levelName, bool isAdditive)
	{
		this.assetBundleName = assetbundleName;
		this.levelName = levelName;
		this.isAdditive = isAdditive;
	}

	public override bool Update()
	{
		if (request != null)
			return false;

		LoadedAssetBundle bundle = AssetBundleManager.Instance.GetLoadedAssetBundle(assetBundleName, out downloadingError);
		if (bundle != null)
		{
			if (isAdditive)
				request = Application.LoadLevelAdditiveAsync(levelName);
			else
				request = Application.LoadLevelAsync(levelName);
			return false;
		}
		else
		{
			return true;
		}
	}

	public override bool IsDone()
	{
		// An error with no request means the load never started; the error is logged on every
		// IsDone call while this holds.
		if (request == null && downloadingError != null)
		{
			Debug.LogError(downloadingError);
			return true;
		}

		return request != null && request.isDone;
	}
}
