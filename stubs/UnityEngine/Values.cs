// A stand-in for the Unity engine: vectors, colours, maths, chance and time.
namespace UnityEngine
{
	public struct Vector2
	{
		#region Fields

		public float x;

		public float y;

		#endregion
		#region Properties

		public static Vector2 up => new Vector2(0, 1);

		public static Vector2 left => new Vector2(-1, 0);

		public static Vector2 right => new Vector2(1, 0);

		public static Vector2 zero => new Vector2(0, 0);

		#endregion
		#region Methods

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		/// <summary>
		/// Exact comparison here; Unity's Vector2 == treats vectors within a tiny distance as
		/// equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		#endregion
	}

	public struct Vector3
	{
		#region Fields

		public float x;

		public float y;

		public float z;

		#endregion
		#region Methods

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

		#endregion
	}

	/// <summary>
	/// Rotations are kept, never applied.
	/// </summary>
	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		#region Fields

		public float r;

		public float g;

		public float b;

		#endregion

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => a < b ? b : a;
	}

	public static class Random
	{
		private static readonly System.Random source = new System.Random();

		/// <summary>
		/// Both ends included.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * Random.source.Next(0x1000001) / 0x1000000;

		public static int Range(int minInclusive, int maxExclusive) => Random.source.Next(minInclusive, maxExclusive);
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 here; in Unity, deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;

		public static float fixedDeltaTime => 0.02f;
	}
}
