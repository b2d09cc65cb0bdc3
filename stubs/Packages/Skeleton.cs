// Stand-ins for small outside packages (PostProcessing v1, Cinemachine, DynamicBone, RichTextProcessing, StageDirector) and empty namespaces the files import: type skeleton.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : UnityEngine.ScriptableObject { }
    public class PostProcessingBehaviour : UnityEngine.MonoBehaviour { }
}
namespace Cinemachine { public class CinemachineMixingCamera : UnityEngine.MonoBehaviour { } }
public class DynamicBoneColliderBase : UnityEngine.MonoBehaviour { }
public class DynamicBone : UnityEngine.MonoBehaviour { }
public class RichTextProcessing : UnityEngine.MonoBehaviour
{
    public enum HyperlinksType { }
}
public class StageDirector : UnityEngine.MonoBehaviour { }
namespace KSFramework { class Placeholder { } }
namespace Spine { class Placeholder { } }
namespace Renvoro.AI.Mecanim { class Placeholder { } }
namespace Assets.Scripts.Serclass { class Placeholder { } }
