// Stand-in for the Unity engine (not the engine): vectors, maths, random numbers, and a camera over a
// 1920x1080 screen. There are no colliders here, so Physics.Raycast hits nothing.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Exact comparison here, unlike Unity, whose == treats vectors within a tiny distance of
        /// each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Min(int a, int b) => a < b ? a : b;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }

    public struct Ray { }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();

        /// <summary>
        /// Gives an empty ray and ignores the position, unlike Unity, which casts a ray from the
        /// camera through that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray();
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / 1920, position.y / 1080, position.z);
    }
}
