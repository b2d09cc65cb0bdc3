/// <summary>
/// A bundle load: it runs while Update asks for more calls.
/// </summary>
public abstract class AssetBundleLoadOperation
{
	// Returns true if more Update calls are required.
	public abstract bool Update();

	public abstract bool IsDone();
}
