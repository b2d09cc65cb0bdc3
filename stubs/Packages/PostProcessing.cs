// Stand-in for Unity's Post Processing Stack v1 (UnityEngine.PostProcessing): the profile's effect settings; nothing is rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
    }

    public abstract class PostProcessingModel
    {
        public bool enabled;
    }

    public class DepthOfFieldModel : PostProcessingModel
    {
        public enum KernelSize
        {
            Small
        }

        public struct Settings
        {
            public float focusDistance;
            public float aperture;
            public float focalLength;
            public bool useCameraFov;
            public KernelSize kernelSize;
        }

        public Settings settings;
    }

    public class MotionBlurModel : PostProcessingModel
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            // This stub calls Object.Destroy in edit mode too, whereas the library uses
            // DestroyImmediate when not playing.
            Object.Destroy(obj);
        }
    }
}
