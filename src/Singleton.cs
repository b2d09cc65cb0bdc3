/// <summary>
/// Lazily creates one shared T through its parameterless constructor on first Instance read, then
/// returns it.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }

    protected Singleton() { }

}
