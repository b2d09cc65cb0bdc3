// Controller script for vehicle wheels - applies torque to spin the wheel.
// Also supplies per-frame motion vector shader values, for motion blur driven
// by physically based effects.

using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;

    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;
    
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();

        // Setting an arbitrarily high maximum just as an example -
        // might want to set to something lower in a real implementation.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Up wins when both arrows are held.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {    
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Dividing by 100 maps the maxAngularVelocity set in Start to 1. An x spin of -20 gives
        // 0.2. The sign is flipped so Up-arrow torque, which is negative, gives a positive amount.
        var amount = -m_Rigidbody.angularVelocity.x / 100f;

        // Assuming material is using the type of shader that utilizes a 4-float texcoord as
        // a motion vector instead of 2-float-UV-plus-shader-controlled-UV-overrides
        // (a 4-float texcoord is required for _PrevMatrixM, to support non- constantly-transforming objects)
        if (motionVectorRenderer)
        {
            // The clamp caps the value at ±0.25, so any spin faster than 25 gives the same blur.
            // Reading .material gives this renderer its own material instance.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -.25f, .25f));
        }
    }
}
