/*
 * Static state shared across scenes: the player transform, the king and the scene index to reload.
 */
using UnityEngine;

public static class Main
{
	#region Fields

	public static Transform Player;

	public static KingC King;

	public static int CurrentScene;

	#endregion
}
