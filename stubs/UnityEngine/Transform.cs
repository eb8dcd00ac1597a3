// A plain stand-in for the Unity engine (the host), not Unity's code: positions and rotations,
// with no parent/child hierarchy. The rotation maths is System.Numerics'.
using System;

namespace UnityEngine
{
    public class Transform : Component
    {
        System.Numerics.Quaternion rotation = System.Numerics.Quaternion.Identity;

        public Vector3 position { get; set; }

        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value.x, value.y, value.z).value; }
        }

        public Quaternion localRotation
        {
            set { rotation = value.value; }
        }

        public Vector3 forward => TransformVector(Vector3.forward);

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + TransformVector(translation);
        }

        /// <summary>
        /// Turns by these degrees about the object's own axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle).value;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            return Vector3.From(System.Numerics.Vector3.Transform(vector.numerics, rotation));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        internal System.Numerics.Vector3 numerics => new System.Numerics.Vector3(x, y, z);

        internal static Vector3 From(System.Numerics.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return From(a.numerics + b.numerics);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return From(a.numerics * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            float length = vector.numerics.Length();
            return length > maxLength ? vector * (maxLength / length) : vector;
        }

        public override string ToString()
        {
            return $"({x:F2}, {y:F2}, {z:F2})";
        }
    }

    public struct Quaternion
    {
        internal System.Numerics.Quaternion value;

        /// <summary>
        /// Turns by z degrees about Z, then x about X, then y about Y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float radians = MathF.PI / 180;
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians) };
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        /// <summary>
        /// A whole number from minInclusive up to, and without, maxExclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }
}
