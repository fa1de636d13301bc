// A stand-in for the Unity engine: the input that the host holds for each frame, and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		T
	}

	public static class Input
	{
		#region Fields

		public static readonly HashSet<string> Buttons = new HashSet<string>();

		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

		private static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

		#endregion
		#region Methods

		public static bool GetButton(string buttonName) => Input.Buttons.Contains(buttonName);

		public static float GetAxisRaw(string axisName) => Input.Axes.TryGetValue(axisName, out var value) ? value : 0;

		public static bool GetKey(KeyCode key) => Input.Keys.Contains(key);

		/// <summary>
		/// True only in the frame in which the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => Input.Keys.Contains(key) && Input.lastKeys.Contains(key) == false;

		internal static void EndFrame()
		{
			Input.lastKeys.Clear();
			Input.lastKeys.UnionWith(Input.Keys);
		}

		#endregion
	}

	public static class Application
	{
		public static event Action quitting;

		public static void Quit()
		{
			Application.quitting?.Invoke();
		}
	}
}
