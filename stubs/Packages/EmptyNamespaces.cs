// Stand-ins for namespaces the game's files import but use nothing from (KSFramework, Spine,
// Renvoro.AI.Mecanim, Assets.Scripts.Serclass): each holds a placeholder type so the using binds.
namespace KSFramework
{
    internal class Placeholder
    {
    }
}

namespace Spine
{
    internal class Placeholder
    {
    }
}

namespace Renvoro.AI.Mecanim
{
    internal class Placeholder
    {
    }
}

namespace Assets.Scripts.Serclass
{
    internal class Placeholder
    {
    }
}
