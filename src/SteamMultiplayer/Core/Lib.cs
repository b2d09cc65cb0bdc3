/*
 * Serializable struct copies of Vector3 and Quaternion, with helpers that turn them back into
 * Unity types.
 */
using UnityEngine;

namespace SteamMultiplayer.Core
{
    public class Lib
    {
        [System.Serializable]
        public struct M_Vector3
        {
            public M_Vector3(Vector3 v)
            {
                this.x = v.x;
                this.y = v.y;
                this.z = v.z;
            }

            public float x, y, z;
        }

        [System.Serializable]
        public struct M_Quaternion
        {
            public M_Quaternion(Quaternion input)
            {
                this.x = input.x;
                this.y = input.y;
                this.z = input.z;
                this.w = input.w;
                // Euler angles are stored alongside the raw components.
                this.eulerAngles = new M_Vector3(input.eulerAngles);
            }

            public float x, y, z, w;
            public M_Vector3 eulerAngles;
        }

        public static Vector3 To_Vector3(M_Vector3 input)
        {
            return new Vector3(input.x, input.y, input.z);
        }

        public static Quaternion To_Quaternion(M_Quaternion input)
        {
            Quaternion m = new Quaternion();
            m.x = input.x;
            m.y = input.y;
            m.z = input.z;
            m.w = input.w;
            // Setting eulerAngles recomputes all four components, so the returned rotation is
            // built from the stored Euler angles and replaces the x, y, z, w copied just above.
            m.eulerAngles = To_Vector3(input.eulerAngles);

            return m;
        }
    }
}
