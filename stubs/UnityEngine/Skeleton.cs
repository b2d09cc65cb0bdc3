// Stand-in for the Unity engine (UnityEngine): type skeleton, filled in by the other files of this folder.
using System;
namespace UnityEngine
{
    public class Object { }
    public class Component : Object { }
    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }
    public sealed class GameObject : Object { }
    public class Transform : Component { }
    public struct Vector2 { }
    public struct Vector3 { }
    public struct Vector4 { }
    public struct Quaternion { }
    public struct Color { }
    public struct Ray { }
    public struct LayerMask { }
    public struct AnimatorStateInfo { }
    public struct AnimatorTransitionInfo { }
    public static class Random { }
    public enum KeyCode { None }
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Renderer : Component { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Animator : Behaviour { }
    public class AudioSource : Behaviour { }
    public class Camera : Behaviour { }
    public class AnimationClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Collider : Component { }
    public class CapsuleCollider : Collider { }
    public class Rigidbody : Component { }
    public class ParticleSystem : Component { }
    public class GUIText : Behaviour { }
    public class TextAsset : Object { }
    public class AsyncOperation { }
    public class AssetBundle : Object { }
    public class AssetBundleRequest : AsyncOperation { }
    public class AnimationEvent { }
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
    public class ScriptableObject : Object { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class ExecuteInEditMode : Attribute { }
}
namespace UnityEngine.UI { class Placeholder { } }
namespace UnityEngine.Events { class Placeholder { } }
namespace UnityEngine.SceneManagement { class Placeholder { } }
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : UnityEngine.ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, UnityEngine.GameObject owner);
    }
    public class PlayableDirector : UnityEngine.Behaviour { }
    public struct PlayableGraph { }
    public struct PlayableBinding { }
    public struct Playable { }
    public class PlayableBehaviour { }
}
namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : UnityEngine.Playables.PlayableAsset { }
}
