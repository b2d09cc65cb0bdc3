using System.Collections;

/// <summary>
/// A bundle load that a coroutine can wait on: it runs while Update asks for more calls.
/// </summary>
public abstract class AssetBundleLoadOperation : IEnumerator
{
	public object Current
	{
		get { return null; }
	}

	public bool MoveNext()
	{
		return !IsDone();
	}

	public void Reset()
	{
	}

	// Returns true if more Update calls are required.
	public abstract bool Update();

	public abstract bool IsDone();
}
