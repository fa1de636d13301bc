// A stand-in for the Unity engine: its loop, one frame a call, and the loading of scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		#region Fields

		internal static readonly List<GameObject> Destroyed = new List<GameObject>();

		#endregion
		#region Methods

		/// <summary>
		/// Awake on each new component of an active object, then Start, FixedUpdate, the host's
		/// physics (contacts and animation events), Update; destroyed objects and a scene load take
		/// effect at the end.
		/// </summary>
		public static void RunFrame(Action physics)
		{
			// The host's first load, asked for before any frame.
			SceneManager.Apply();

			var components = Object.FindObjectsOfType<Component>().ToList();

			foreach(var component in components.Where(component => component.awoken == false))
			{
				component.awoken = true;
				PlayerLoop.Send(component, "Awake", null);
			}

			foreach(var component in components.Where(component => component.started == false))
			{
				component.started = true;
				PlayerLoop.Send(component, "Start", null);
			}

			components.ForEach(component => PlayerLoop.Send(component, "FixedUpdate", null));
			physics?.Invoke();
			components.ForEach(component => PlayerLoop.Send(component, "Update", null));
			Input.EndFrame();

			SceneManager.Objects.RemoveAll(item => PlayerLoop.Destroyed.Any(gameObject => item.transform.IsChildOf(gameObject.transform)));
			PlayerLoop.Destroyed.Clear();
			SceneManager.Apply();
		}

		/// <summary>
		/// Finds the method by name on the component's class or a base class, private ones included.
		/// </summary>
		internal static void Send(Component component, string methodName, object value)
		{
			for(var type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

				if(method != null)
				{
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);

					return;
				}
			}
		}

		#endregion
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		#region Fields

		/// <summary>
		/// The host's builder of the level for a build index.
		/// </summary>
		public static Action<int> Builder;

		/// <summary>
		/// The build index loaded last.
		/// </summary>
		public static int Loaded;

		internal static readonly List<GameObject> Objects = new List<GameObject>();

		private static int? pending;

		#endregion
		#region Methods

		public static void LoadScene(int sceneBuildIndex)
		{
			SceneManager.pending = sceneBuildIndex;
		}

		/// <summary>
		/// Every object leaves and the level is built anew.
		/// </summary>
		internal static void Apply()
		{
			if(SceneManager.pending is int index)
			{
				SceneManager.pending = null;
				SceneManager.Objects.Clear();
				SceneManager.Loaded = index;
				SceneManager.Builder(index);
			}
		}

		#endregion
	}
}
