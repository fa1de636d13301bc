// A stand-in for the Unity engine: the scene's objects, their components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		#region Methods

		/// <summary>
		/// An active copy of the original with its children and components; references inside the
		/// copied hierarchy point at their copies, as in the engine.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Object.Copy(original, null, copies);

			foreach(var pair in copies.Where(pair => pair.Key is Component && pair.Key is Transform == false))
			{
				for(var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach(var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = field.GetValue(pair.Key);

						if(value is IList list)
						{
							value = Activator.CreateInstance(value.GetType());

							foreach(var item in list)
							{
								((IList)value).Add(item != null && copies.TryGetValue(item, out var itemCopy) ? itemCopy : item);
							}
						}
						else if(value != null && copies.TryGetValue(value, out var valueCopy))
						{
							value = valueCopy;
						}

						field.SetValue(pair.Value, value);
					}
				}
			}

			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;

			return copy;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
		{
			var copy = new GameObject { tag = original.tag, layer = original.layer };

			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copies[original] = copy;
			copies[original.transform] = copy.transform;

			foreach(var component in original.components.Where(component => component is Transform == false))
			{
				copies[component] = copy.AddComponent(component.GetType());
			}

			foreach(var child in original.transform.children)
			{
				Object.Copy(child.gameObject, copy.transform, copies);
			}

			return copy;
		}

		/// <summary>
		/// The object and its children leave the scene at the end of the frame.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			PlayerLoop.Destroyed.Add(gameObject);
		}

		public static T[] FindObjectsOfType<T>()
		{
			return SceneManager.Objects.Where(item => item.activeInHierarchy).SelectMany(item => item.components).OfType<T>().ToArray();
		}

		#endregion
	}

	public class GameObject : Object
	{
		#region Fields

		public string tag = "Untagged";

		public int layer;

		internal readonly List<Component> components = new List<Component>();

		private bool active = true;

		#endregion
		#region Properties

		public Transform transform { get; }

		public bool activeInHierarchy => this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

		#endregion
		#region Methods

		/// <summary>
		/// A new object is in the scene at once, active, with its transform.
		/// </summary>
		public GameObject()
		{
			this.transform = this.AddComponent<Transform>();

			SceneManager.Objects.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);

			component.gameObject = this;
			this.components.Add(component);

			return component;
		}

		public T GetComponent<T>()
		{
			return this.components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			this.active = value;
		}

		/// <summary>
		/// Calls the method of that name on each component that has one, as the engine finds it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(var component in this.components.ToList())
			{
				PlayerLoop.Send(component, methodName, value);
			}
		}

		#endregion
	}

	public class Component : Object
	{
		#region Fields

		internal bool awoken;

		internal bool started;

		#endregion
		#region Properties

		public GameObject gameObject { get; internal set; }

		public Transform transform => this.gameObject.transform;

		public string tag => this.gameObject.tag;

		#endregion
		#region Methods

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The object itself first, then its children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if(this.GetComponent<T>() is T component)
			{
				return component;
			}

			foreach(var child in this.transform.children)
			{
				if(child.GetComponentInChildren<T>() is T found)
				{
					return found;
				}
			}

			return default;
		}

		#endregion
	}

	public class MonoBehaviour : Component
	{
	}

	/// <summary>
	/// Position only: the world position is the parent's plus the local one; rotation is kept and
	/// scale left out.
	/// </summary>
	public class Transform : Component
	{
		#region Fields

		public Vector3 localPosition;

		public Quaternion rotation;

		internal readonly List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		#endregion
		#region Properties

		/// <summary>
		/// Setting it keeps the local position.
		/// </summary>
		public Transform parent
		{
			get => this.parentTransform;
			set
			{
				this.parentTransform?.children.Remove(this);
				this.parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get
			{
				var origin = this.parent == null ? new Vector3() : this.parent.position;

				return new Vector3(origin.x + this.localPosition.x, origin.y + this.localPosition.y, origin.z + this.localPosition.z);
			}
			set
			{
				var origin = this.parent == null ? new Vector3() : this.parent.position;

				this.localPosition = new Vector3(value.x - origin.x, value.y - origin.y, value.z - origin.z);
			}
		}

		#endregion
		#region Methods

		public bool IsChildOf(Transform parent)
		{
			return this == parent || this.parent != null && this.parent.IsChildOf(parent);
		}

		public void SetAsLastSibling()
		{
			// Setting the parent again moves this transform to the end of its children.
			this.parent = this.parent;
		}

		#endregion
	}
}
