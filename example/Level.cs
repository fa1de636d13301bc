/*
 * Builds one fixed scene of objects for the engine stub, the same for every build index. Load
 * registers Build as SceneManager's builder and asks for index 0; the build runs when the next
 * frame applies that load. Build makes each object with Create and the two enemies with Enemy,
 * then fills the scripts' private fields through Serialize. Every build reassigns all the static
 * fields, which the host and tests read.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the level in code, as the engine would load it from a scene; every build index gets the
/// same layout. Serialized fields are set by reflection, as the engine's loader sets them.
/// </summary>
public static class Level
{
	#region Values

	/// <summary>
	/// Passed as both the character's right and left values; in the tests, 10 frames of walking
	/// right reach x 1.
	/// </summary>
	private const float Step = 0.1f;

	private const float JumpForce = 300;

	private const float JumpDelay = 0.5f;

	private const float DashForce = 200;

	private const float DashDelay = 1;

	private const float DashLiftForce = 0.5f;

	private const float WalkSpeed = 1;

	/// <summary>
	/// At WalkSpeed 1 and 0.02 s a frame, a range of 2 takes 100 frames to walk.
	/// </summary>
	private const float WalkRange = 2;

	/// <summary>
	/// How far an enemy's sight trigger sits to the left of its origin: local x -1.5.
	/// </summary>
	private const float Sight = 1.5f;

	private const float SoldierDashForce = 300;

	private const float SpawnDelay = 2;

	private const float BoltSpeed = 5;

	private const float BoltTime = 3;

	#endregion
	#region Fields

	public static GameObject Camera;

	public static GameObject Player;

	public static GameObject Ground;

	public static GameObject Bush;

	public static GameObject Exit;

	public static GameObject Soldier;

	public static GameObject Monk;

	public static GameObject King;

	public static GameObject Spawner;

	public static GameObject Bolt;

	#endregion
	#region Methods

	/// <summary>
	/// Registers the builder and loads build index 0 at the next frame.
	/// </summary>
	public static void Load()
	{
		// The builder must be set first, because Apply calls it when the load takes effect at the
		// start of the next RunFrame.
		SceneManager.Builder = Level.Build;
		SceneManager.LoadScene(0);
	}

	private static void Build(int index)
	{
		Level.Camera = Level.Create("Untagged", 0, 0, null, null);
		Level.Camera.AddComponent<Camera>();

		// A trigger at x 5; its TriggerPasserC is also handed to the character as hiddenPasser.
		Level.Bush = Level.Create("Untagged", 5, 0, null, true);
		var hiddenPasser = Level.Bush.AddComponent<TriggerPasserC>();

		Level.Player = Level.Create("Fish", 0, 0, null, false);
		var character = Level.Player.AddComponent<CharacterC>();
		Level.Player.AddComponent<Rigidbody2D>();
		Level.Player.AddComponent<SpriteRenderer>();
		Level.Player.AddComponent<AudioSource>().clip = new AudioClip();
		// A trigger child at the fish's origin; Program.Physics sends the fish's contacts with
		// other bodies through it.
		Level.Create("Untagged", 0, 0, Level.Player, true).AddComponent<TriggerPasserC>();
		Level.Serialize(character, "camera", Level.Camera.GetComponent<Camera>(), "jumpForce", Level.JumpForce, "jumpDelay", Level.JumpDelay, "right", Level.Step, "left", Level.Step, "dashForce", Level.DashForce, "dashDelay", Level.DashDelay, "dashLiftForce", Level.DashLiftForce, "hiddenPasser", hiddenPasser);

		Level.Ground = Level.Create("Ground", 0, -1, null, false);

		Level.Exit = Level.Create("Untagged", 20, 0, null, true);
		Level.Exit.AddComponent<TriggerPasserC>();
		Level.Exit.AddComponent<NextLevelLoader>();

		// The prefab for bolts is kept inactive, so frames and FindObjectsOfType skip it, while
		// its Instantiate copies start active.
		Level.Bolt = Level.Create("Thunderbolt", 0, 0, null, false);
		Level.Bolt.SetActive(false);
		Level.Bolt.AddComponent<Rigidbody2D>().gravityScale = 0;
		var renderers = new List<SpriteRenderer>();
		// Instantiate rebuilds this list so that each copy points at its own two child renderers,
		// not at the prefab's.
		for(var i = 0; i < 2; i++)
		{
			renderers.Add(Level.Create("Untagged", 0, 0, Level.Bolt, null).AddComponent<SpriteRenderer>());
		}
		Level.Serialize(Level.Bolt.AddComponent<ThunderboltC>(), "speed", Level.BoltSpeed, "maxTime", Level.BoltTime, "renderers", renderers, "sprites", new List<Sprite> { new Sprite(), new Sprite() }, "rotations", new List<Quaternion> { Quaternion.identity });

		Level.Soldier = Level.Enemy<SoldierEnemyC>("Soldier", 10);
		Level.Serialize(Level.Soldier.GetComponent<SoldierEnemyC>(), "dashForce", Level.SoldierDashForce, "dashDelay", Level.DashDelay, "dashLiftForce", Level.DashLiftForce);

		Level.Monk = Level.Enemy<MonkEnemyC>("Untagged", -10);
		Level.Serialize(Level.Monk.GetComponent<MonkEnemyC>(), "prefab", Level.Bolt, "spawnDelay", Level.SpawnDelay);

		Level.King = Level.Create("King", 30, 0, null, false);
		Level.Serialize(Level.King.AddComponent<KingC>(), "renderer", Level.King.AddComponent<SpriteRenderer>());

		Level.Spawner = Level.Create("Untagged", 0, 5, null, null);
		Level.Serialize(Level.Spawner.AddComponent<ThunderSpawnerC>(), "target", Level.Player.transform, "prefab", Level.Bolt);
	}

	/// <summary>
	/// An object at a local position, with a collider when trigger is given.
	/// </summary>
	private static GameObject Create(string tag, float x, float y, GameObject parent, bool? trigger)
	{
		var item = new GameObject { tag = tag };

		item.transform.parent = parent?.transform;
		item.transform.localPosition = new Vector3(x, y, 0);

		// Null adds no collider, false adds a solid one and true adds a trigger.
		if(trigger is bool isTrigger)
		{
			item.AddComponent<Collider2D>().isTrigger = isTrigger;
		}

		return item;
	}

	private static GameObject Enemy<T>(string tag, float x) where T : EnemyC
	{
		var enemy = Level.Create(tag, x, 0, null, false);
		// The sight child sits Sight to the left of the enemy and moves with it, since a child's
		// world position is the parent's plus its own.
		var sight = Level.Create("Untagged", -Level.Sight, 0, enemy, true);

		sight.AddComponent<TriggerPasserC>();
		enemy.AddComponent<Rigidbody2D>();
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<Animator>();
		Level.Serialize(enemy.AddComponent<T>(), "walkSpeed", Level.WalkSpeed, "walkRange", Level.WalkRange, "triggerTransform", sight.transform);

		return enemy;
	}

	/// <summary>
	/// Sets private fields by name and value pairs, looking in base classes too.
	/// </summary>
	private static void Serialize(Component component, params object[] pairs)
	{
		// Pairs run name, then value. An odd count throws at the missing value, and a name found
		// on no class up to object makes the walk reach a null type and throw.
		for(var i = 0; i < pairs.Length; i += 2)
		{
			var type = component.GetType();
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;

			while(type.GetField((string)pairs[i], flags) == null)
			{
				type = type.BaseType;
			}

			type.GetField((string)pairs[i], flags).SetValue(component, pairs[i + 1]);
		}
	}
	#endregion
}
