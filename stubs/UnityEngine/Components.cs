// A stand-in for the Unity engine: the components that the scripts use, holding their values. It has
// no physics, no animation clips, no drawing and no sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Component
	{
	}

	/// <summary>
	/// Forces change the velocity; nothing moves the body.
	/// </summary>
	public class Rigidbody2D : Component
	{
		#region Fields

		public Vector2 velocity;

		public float mass = 1;

		public float gravityScale = 1;

		public float inertia;

		#endregion
		#region Methods

		public void AddForce(Vector2 force)
		{
			this.velocity = this.velocity + force * (Time.fixedDeltaTime / this.mass);
		}

		#endregion
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class SpriteRenderer : Component
	{
		#region Fields

		public Color color = new Color(1, 1, 1);

		public bool flipX;

		public Sprite sprite;

		#endregion
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		#region Fields

		public AudioClip clip;

		/// <summary>
		/// How many sounds were played; the stand-in plays none.
		/// </summary>
		public int Plays;

		#endregion
		#region Methods

		public void PlayOneShot(AudioClip clip)
		{
			this.Plays++;
		}

		#endregion
	}

	/// <summary>
	/// Keeps the parameters; the host sends the clips' events.
	/// </summary>
	public class Animator : Component
	{
		#region Fields

		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		#endregion
		#region Methods

		public void SetBool(string name, bool value)
		{
			this.bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return this.bools.TryGetValue(name, out var value) && value;
		}

		#endregion
	}

	public struct LayerMask
	{
		/// <summary>
		/// Default is built in; Character is the project's own layer 8.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			return layerName == "Default" ? 0 : layerName == "Character" ? 8 : -1;
		}
	}

	public class SerializeField : System.Attribute
	{
	}
}
