/*
 * Drives the player: while alive, FixedUpdate reads input, applying jump and dash forces through
 * the Rigidbody2D and shifting the transform directly for horizontal steps. Once dead, it plays a
 * death fade instead. Contact events from a child TriggerPasserC set the grounded flag and can
 * start a death, while a separately assigned passer toggles a hidden state that shields against
 * soldiers. A death copies one of two 150-colour lists into killedBy; each fixed step then pops
 * the last colour onto the sprite and, once the list is empty, reloads Main.CurrentScene. Update
 * keeps the camera on the player, clamped to non-negative coordinates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CharacterC : MonoBehaviour
{
	#region Static

	private const string GROUND = "Ground";

	#endregion
	#region Fields

	[SerializeField]
	private Camera camera;

	[SerializeField]
	private float jumpForce;

	[SerializeField]
	private float jumpDelay;

	[SerializeField]
	private float right;

	[SerializeField]
	private float left;

	[SerializeField]
	private float dashForce;

	[SerializeField]
	private float dashDelay;

	[SerializeField]
	private float dashLiftForce;

	[SerializeField]
	private LayerMask DefaultLayer;

	[SerializeField]
	private LayerMask CharacterLayer;

	[SerializeField]
	private TriggerPasserC hiddenPasser;

	private List<Color> thunderboltColors;

	private List<Color> poisoningColors;

	private AudioSource audioSource;

	private TriggerPasserC passer;

	private Rigidbody2D rigidbody;

	private List<Color> killedBy;

	private SpriteRenderer renderer;

	private float jumpWait;

	private float dashWait;

	private bool grounded;

	private bool hidden;

	#endregion
	#region Properties

	/// <summary>
	/// killedBy stays null until a kill, so any non-null list, even an emptied one, marks the
	/// character as dead.
	/// </summary>
	private bool isAlive => killedBy == null;

	#endregion
	#region UnityMethods

	private void Awake()
	{
		// Set here so that EnemyC.Start, which reads Main.Player, finds the player.
		Main.Player = this.transform;

		rigidbody = this.GetComponent<Rigidbody2D>();

		renderer = this.GetComponent<SpriteRenderer>();

		passer = this.GetComponentInChildren<TriggerPasserC>();

		// TryKill is subscribed on its own so a kill can unsubscribe it alone, leaving ground
		// tracking active during the death fade.
		this.passer.OnEnter += this.TryKill;
		this.passer.OnEnter += this.TryEnterGround;
		this.passer.OnExit += this.TryExitGround;

		this.hiddenPasser.OnEnter += this.Hide;
		this.hiddenPasser.OnExit += this.Show;

		this.InitializePoisoningColors();
		this.InitializeThunderboltColors();

		this.audioSource = this.GetComponent<AudioSource>();
	}

	private void InitializeThunderboltColors()
	{
		this.thunderboltColors = new List<Color>();

		// The 150 entries give a 150-fixed-step flicker of random greys, from half to full
		// brightness, when KillProcess plays them back.
		for(var i = 0; i < 150; i++)
		{
			var gray = Random.Range(0.5f, 1);

			this.thunderboltColors.Add(new Color(gray, gray, gray));
		}
	}

	private void InitializePoisoningColors()
	{
		this.poisoningColors = new List<Color>();

		for(var i = 0; i < 150; i++)
		{
			// Red rises from 0 to 149/150; KillProcess pops from the end, so the sprite fades from
			// near-red to black.
			var red = (float)i / 150;

			this.poisoningColors.Add(new Color(red, 0, 0));
		}
	}

	private void Update()
	{
		var position = this.camera.transform.position;
		// Clamping at 0 keeps the camera from following the player below or left of the origin;
		// the camera's z is kept.
		position.x = Mathf.Max(0, this.transform.position.x);
		position.y = Mathf.Max(0, this.transform.position.y);
		this.camera.transform.position = position;
	}

	private void FixedUpdate()
	{
		if(this.isAlive)
		{
			this.ReadControl();
		}
		else
		{
			this.KillProcess();
		}
	}

	#endregion

	private void ReadControl()
	{
		// Cooldowns count down in fixed-step time and stop at 0; a jump needs grounded and an
		// expired jumpWait.
		this.jumpWait = Mathf.Max(0, this.jumpWait - Time.fixedDeltaTime);
		this.dashWait = Mathf.Max(0, this.dashWait - Time.fixedDeltaTime);

		if(Input.GetButton("Jump") && this.grounded && this.jumpWait <= 0)
		{
			var force = Vector2.up * this.jumpForce;

			this.rigidbody.AddForce(force);

			this.jumpWait = this.jumpDelay;

			this.audioSource.PlayOneShot(this.audioSource.clip);
		}

		var isLeft = Input.GetAxisRaw("Horizontal") < 0;
		var isRight = Input.GetAxisRaw("Horizontal") > 0;

		if(Input.GetButton("Dash") && this.dashWait <= 0)
		{
			// Dash direction comes from the raw axis; with no horizontal input only the lift
			// remains, e.g. dashLiftForce 2 and dashForce 100 give a force of (0,200).
			var x = isLeft & isRight ? Vector2.zero : isLeft ? Vector2.left : isRight ? Vector2.right : Vector2.zero;

			var force = x + Vector2.up * this.dashLiftForce;

			this.rigidbody.AddForce(force * this.dashForce);

			this.dashWait = this.dashDelay;
		}

		if(isRight)
		{
			// Horizontal movement shifts the transform by a fixed amount each fixed step rather
			// than by velocity, so right and left are distances per step.
			this.transform.position = (Vector2)this.transform.position + Vector2.right * this.right;

			this.renderer.flipX = false;
		}

		if(isLeft)
		{
			this.transform.position = (Vector2)this.transform.position + Vector2.left * this.left;

			this.renderer.flipX = true;
		}

		if(isRight | isLeft)
		{
			if(this.grounded)
			{
				this.rigidbody.inertia = 0;
			}
		}

		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	private void Hide(Collider2D collider)
	{
		this.hidden = true;

		this.gameObject.layer = LayerMask.NameToLayer("Character");
	}

	private void Show(Collider2D collider)
	{
		this.hidden = false;

		this.gameObject.layer = LayerMask.NameToLayer("Default");
	}

	private void TryEnterGround(Collider2D collider)
	{
		// Only ground contact sets grounded; touching an enemy or an exit leaves it as it is.
		if(collider.tag == CharacterC.GROUND)
		{
			this.grounded = true;

			// Landing resets both cooldowns, so a jump or dash is possible at once.
			this.dashWait = 0;
			this.jumpWait = 0;
		}
	}

	private void TryExitGround(Collider2D collider)
	{
		// Only leaving ground clears grounded; leaving anything else leaves it as it is.
		this.grounded = this.grounded && collider.tag != CharacterC.GROUND;
	}

	private void TryKill(Collider2D collider)
	{
		if(collider.tag == "Thunderbolt")
		{
			this.KillByThunderbolt();
		}

		// Soldiers kill only when the player is not hidden; thunderbolts kill regardless, and
		// touching the king starts the king's death instead.
		if(this.hidden == false && collider.tag == "Soldier")
		{
			this.KillBySoldier();
		}

		if(collider.tag == "King")
		{
			Main.King.TryKill();
		}
	}

	private void KillByThunderbolt()
	{
		// Unsubscribing stops a second kill from restarting the fade with a new list.
		this.passer.OnEnter -= this.TryKill;

		this.killedBy = new List<Color>(this.thunderboltColors);
	}

	private void KillBySoldier()
	{
		this.passer.OnEnter -= this.TryKill;

		this.killedBy = new List<Color>(this.poisoningColors);
	}

	private void KillProcess()
	{
		// One colour is shown per fixed step; the scene reload happens on the step after the last
		// colour.
		if(0 < this.killedBy.Count)
		{
			var index = this.killedBy.Count - 1;

			var color = this.killedBy[index];

			this.killedBy.RemoveAt(index);

			this.renderer.color = color;
		}
		else
		{
			SceneManager.LoadScene(Main.CurrentScene);
		}
	}
}
