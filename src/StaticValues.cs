/// <summary>
/// 静态变量
/// </summary>
#pragma warning disable 0219
public class StaticValues
{
    
    /// <summary>
    /// A static value shared by all code that reads it.
    /// </summary>
    public static float lessHighForJump = 0.5f;
}
