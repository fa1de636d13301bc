/*
 * Checks the player, level and enemy scripts by running Program.Play lines over Level's build and
 * reading component values afterwards. The constructor resets Main.CurrentScene, asks for scene 0
 * and runs one empty frame, so each test starts from a fresh build past Awake and Start. Expected
 * numbers follow from Level's values, 0.02 s frames, and AddForce here adding force × 0.02 at mass
 * 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts and the stand-in keep static state (Main, the scene).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game, through the example's level and script lines and the stand-in's loop.
/// </summary>
public class GameTests
{
	#region Helpers

	public GameTests()
	{
		Main.CurrentScene = 0;
		Level.Load();
		Program.Play("");
	}

	/// <summary>
	/// Only active bolts are found, so the inactive prefab Level.Bolt never counts.
	/// </summary>
	private static ThunderboltC[] Bolts() => UnityEngine.Object.FindObjectsOfType<ThunderboltC>();

	private static Color ColorOf(GameObject item) => item.GetComponent<SpriteRenderer>().color;

	private static Vector2 VelocityOf(GameObject item) => item.GetComponent<Rigidbody2D>().velocity;

	private static GameObject SightOf(GameObject enemy) => enemy.transform.GetComponentInChildren<TriggerPasserC>().gameObject;

	#endregion
	#region Player

	[Fact]
	public void PlayerWalksBothWaysFacingTheWay()
	{
		// Step 0.1 over 10 frames reaches x 1; five frames back reach 0.5.
		Program.Play("10 right");
		Assert.Equal(1, Level.Player.transform.position.x, 3);
		Assert.False(Level.Player.GetComponent<SpriteRenderer>().flipX);

		Program.Play("5 left");
		Assert.Equal(0.5, Level.Player.transform.position.x, 3);
		Assert.True(Level.Player.GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void JumpsOnlyGroundedAfterItsCooldown()
	{
		var audio = Level.Player.GetComponent<AudioSource>();

		Program.Play("jump");
		Assert.Equal(0, audio.Plays);

		Program.Play("touch ground");
		Program.Play("jump");
		// 6 is JumpForce 300 × 0.02 at mass 1.
		Assert.Equal(6, VelocityOf(Level.Player).y, 3);
		Assert.Equal(1, audio.Plays);

		Program.Play("5 jump");
		Assert.Equal(1, audio.Plays);

		Program.Play("touch ground");
		Program.Play("jump");
		Assert.Equal(2, audio.Plays);

		Program.Play("touch king");
		Program.Play("30 jump");
		Assert.Equal(3, audio.Plays);

		// Touching the king allowed a jump above; once both contacts are left, 30 held frames give
		// no jump.
		Program.Play("leave ground");
		Program.Play("leave king");
		Program.Play("30 jump");
		Assert.Equal(3, audio.Plays);
	}

	[Fact]
	public void DashPushesToTheHeldSideWithLiftOncePerDelay()
	{
		Program.Play("left dash");
		// -4 is DashForce 200 × 0.02 toward the held left side; 2 is DashLiftForce 0.5 of that 4,
		// upward.
		Assert.Equal(-4, VelocityOf(Level.Player).x, 3);
		Assert.Equal(2, VelocityOf(Level.Player).y, 3);

		// With the first frame this makes 46 frames, 0.92 s, under DashDelay 1, so there is no new
		// dash.
		Program.Play("45 left dash");
		Assert.Equal(-4, VelocityOf(Level.Player).x, 3);

		Program.Play("10 left dash");
		Assert.Equal(-8, VelocityOf(Level.Player).x, 3);
	}

	[Fact]
	public void CameraFollowsThePlayerNotPastTheOrigin()
	{
		Level.Player.transform.position = new Vector3(2, 3, 0);
		Program.Play("");
		Assert.Equal(new Vector3(2, 3, 0), Level.Camera.transform.position);

		Level.Player.transform.position = new Vector3(-2, -3, 0);
		Program.Play("");
		Assert.Equal(new Vector3(0, 0, 0), Level.Camera.transform.position);
	}

	[Fact]
	public void EscapeQuits()
	{
		var quit = false;
		// Main's handler is not set in tests, so the test listens itself and unsubscribes
		// afterwards.
		Action onQuit = () => quit = true;

		Application.quitting += onQuit;
		Program.Play("escape");
		Application.quitting -= onQuit;

		Assert.True(quit);
	}

	[Fact]
	public void BushHidesThePlayerFromSoldiers()
	{
		// 8 is Character in the LayerMask stub; 0 is Default.
		Program.Play("touch bush");
		Assert.Equal(8, Level.Player.layer);

		Program.Play("touch soldier");
		Program.Play("");
		// White, the SpriteRenderer default, means the hidden fish took no hit.
		Assert.Equal(new Color(1, 1, 1), ColorOf(Level.Player));

		Program.Play("leave bush");
		Assert.Equal(0, Level.Player.layer);

		Program.Play("touch soldier");
		Program.Play("");
		Assert.NotEqual(new Color(1, 1, 1), ColorOf(Level.Player));
	}

	[Fact]
	public void SoldierKillsWithARedFadeThenReloadsTheCurrentScene()
	{
		var player = Level.Player;

		// Set before the kill, so the reload builds index 1.
		Main.CurrentScene = 1;
		// The touch frame leaves the colour; each later frame takes 1/150 off red: 149/150 after
		// one, 147/150 after three, 0 after 150. The frame after that reloads.
		Program.Play("touch soldier");
		Program.Play("");
		Assert.Equal(149f / 150, ColorOf(player).r, 4);

		Program.Play("touch soldier");
		Program.Play("");
		Assert.Equal(new Color(147f / 150, 0, 0), ColorOf(player));

		Program.Play("147");
		Assert.Same(player, Level.Player);
		Assert.Equal(new Color(0, 0, 0), ColorOf(player));

		Program.Play("");
		Assert.NotSame(player, Level.Player);
		Assert.Equal(1, SceneManager.Loaded);
	}

	[Fact]
	public void BoltKillsWithAGreyFadeThenReloads()
	{
		var player = Level.Player;

		Program.Play("t");
		Program.Play("touch bolt");

		// This fade stays grey, r = g = b, and never drops under 0.5.
		for(var i = 0; i < 150; i++)
		{
			Program.Play("");
			var color = ColorOf(player);
			Assert.InRange(color.r, 0.5f, 1);
			Assert.Equal(color.r, color.g);
			Assert.Equal(color.r, color.b);
		}

		Program.Play("");
		Assert.NotSame(player, Level.Player);
	}

	#endregion
	#region Level

	[Fact]
	public void KingFadesGreenThenSceneZeroLoads()
	{
		// The exit's load rebuilds every object, so the king is read after it.
		Program.Play("touch exit");
		var king = Level.King;

		Program.Play("touch king");
		Program.Play("");
		Assert.Equal(new Color(0, 149f / 150, 0), ColorOf(king));

		Program.Play("149");
		Assert.Same(king, Level.King);

		Program.Play("");
		Assert.NotSame(king, Level.King);
		Assert.Equal(0, SceneManager.Loaded);
	}

	[Fact]
	public void ExitLoadsSceneOne()
	{
		Program.Play("touch exit");

		Assert.Equal(1, Main.CurrentScene);
		Assert.Equal(1, SceneManager.Loaded);
	}

	[Fact]
	public void TriggerPasserPassesOnSolidCollidersOnly()
	{
		var body = Level.Player.GetComponent<Collider2D>();

		// A trigger body is ignored by both the bush and the sight: no hiding and no dash.
		body.isTrigger = true;
		Level.Bush.SendMessage("OnTriggerEnter2D", body);
		SightOf(Level.Soldier).SendMessage("OnTriggerStay2D", body);
		Assert.Equal(0, Level.Player.layer);
		Assert.Equal(new Vector2(0, 0), VelocityOf(Level.Soldier));

		body.isTrigger = false;
		Program.Play("touch bush");
		body.isTrigger = true;
		Level.Bush.SendMessage("OnTriggerExit2D", body);
		Assert.Equal(8, Level.Player.layer);
	}

	#endregion
	#region Enemies

	[Fact]
	public void EnemyPatrolsUpToItsRangeTurnsAndWalksBack()
	{
		var soldier = Level.Soldier;
		var sight = SightOf(soldier).transform;

		Assert.True(sight.localPosition.x < 0);

		Program.Play("105");
		// 100 frames walk WalkRange 2 at 0.02 a frame, from x 10 to 8.
		Assert.InRange(soldier.transform.position.x, 7.9f, 8.1f);
		Assert.True(sight.localPosition.x > 0);
		Assert.True(soldier.GetComponent<SpriteRenderer>().flipX);

		var x = soldier.transform.position.x;
		Program.Play("10");
		Assert.True(soldier.transform.position.x > x);
	}

	[Fact]
	public void SoldierDashesAtTheFishSideRunsThenPatrols()
	{
		var soldier = Level.Soldier;
		var animator = soldier.GetComponent<Animator>();

		SightOf(soldier).SendMessage("OnTriggerStay2D", Level.King.GetComponent<Collider2D>());
		Assert.False(animator.GetBool("Run Phase"));

		Program.Play("near soldier");
		// The fish at x 0 is left of the soldier at 10, so the push goes left and up.
		Assert.True(VelocityOf(soldier).x < 0);
		Assert.True(VelocityOf(soldier).y > 0);
		Assert.True(animator.GetBool("Run Phase"));

		var x = soldier.transform.position.x;
		// 46 frames are under DashDelay's 50, and the soldier holds still.
		Program.Play("45 near soldier");
		Assert.Equal(x, soldier.transform.position.x);

		Program.Play("10");
		Assert.False(animator.GetBool("Run Phase"));
		Assert.NotEqual(x, soldier.transform.position.x);

		Level.Player.transform.position = new Vector3(20, 0, 0);
		Program.Play("near soldier");
		Assert.True(VelocityOf(soldier).x > -6);
	}

	[Fact]
	public void MonkCastsABoltAtTheFishAndStandsWhileRecharging()
	{
		var monk = Level.Monk;

		Program.Play("40 near monk");
		var x = monk.transform.position.x;
		var bolt = Assert.Single(Bolts());
		Assert.True(bolt.transform.position.x > x);

		// SpawnDelay 2 s is 100 frames: the monk still stands 95 frames in and walks again by 105.
		Program.Play("55");
		Assert.Equal(x, monk.transform.position.x);

		Program.Play("10");
		Assert.NotEqual(x, monk.transform.position.x);
	}

	[Fact]
	public void BoltFliesAtItsTargetAndLeavesAfterMaxTime()
	{
		Program.Play("t");
		var bolt = Assert.Single(Bolts());

		Program.Play("60");
		Assert.True(bolt.transform.position.y < 5);

		// maxTime 3 s is 150 frames: the bolt is still there after 146 frames and gone after 156.
		Program.Play("85");
		Assert.Single(Bolts());

		Program.Play("10");
		Assert.Empty(Bolts());

		// A copy with no target starts active with the prefab's gravityScale 0; one frame later it
		// holds 1.
		var aimless = UnityEngine.Object.Instantiate(Level.Bolt, new Vector3(), Quaternion.identity);
		Program.Play("");
		Assert.Equal(1, aimless.GetComponent<Rigidbody2D>().gravityScale);
	}

	[Fact]
	public void KeyTSpawnsOneBoltAtTheSpawner()
	{
		Program.Play("t");
		var bolt = Assert.Single(Bolts());
		Assert.Equal(Level.Spawner.transform.position, bolt.transform.position);

		// A held T spawns a bolt only on its first frame.
		Program.Play("3 t");
		Assert.Single(Bolts());

		Program.Play("");
		// After a frame without T, pressing it again adds a second bolt.
		Program.Play("t");
		Assert.Equal(2, Bolts().Length);
	}

	#endregion
}
