// Stand-in for the Unity engine (UnityEngine.UI): files import the namespace but use none of its types.
namespace UnityEngine.UI
{
    // Gives the namespace a member so that `using UnityEngine.UI;` compiles.
    internal class Placeholder
    {
    }
}
