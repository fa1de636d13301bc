/*
 * Base patrol for enemies: BaseAwake records the spawn point and the trigger child's offset, then
 * puts IdleWalk on the OnFixedUpdate delegate, which FixedUpdate invokes each physics step.
 * Subclasses swap their own actions in and out with SwitchAction. Reaching either end of the walk
 * range fires OnTurningPoint, whose TurnAround removes IdleWalk and sets the animator's turn flag.
 * The public TurnCompleted and TurnbackCompleted restore walking, flip the sprite and clear that
 * flag.
 */
using System;
using UnityEngine;

public class EnemyC : MonoBehaviour
{
	#region Static

	protected static readonly Vector2 WalkDirectionLeft = Vector2.left;
	protected static readonly Vector2 WalkDirectionRight = Vector2.right;

	#endregion
	#region Fields

	[SerializeField]
	private float walkSpeed = 1f;

	[SerializeField]
	private float walkRange = 5;

	[SerializeField]
	private Transform triggerTransform;

	protected Transform target;

	private Vector3 defaultPosition;

	private Vector3 triggerPosition;

	private Vector2 walkDirection = WalkDirectionLeft;

	protected SpriteRenderer renderer;

	protected Animator animator;

	protected Action OnFixedUpdate;

	protected Action OnTurningPoint;

	#endregion

	protected void BaseAwake()
	{
		this.defaultPosition = this.transform.position;

		this.triggerPosition = this.triggerTransform.localPosition;

		this.animator = this.GetComponent<Animator>();

		this.renderer = this.GetComponent<SpriteRenderer>();

		this.OnTurningPoint += this.TurnAround;

		this.SetAction(this.IdleWalk);
	}

	private void Start()
	{
		this.target = Main.Player;
	}

	private void FixedUpdate()
	{
		this.OnFixedUpdate?.Invoke();
	}

	#region Idle

	protected void IdleWalk()
	{
		var distance = this.transform.position.x - this.defaultPosition.x;

		// Turns when more than walkRange left of the start while heading left, e.g. walkRange 5
		// from x 10 turns below x 5; the trigger child is mirrored to face the new direction.
		if(distance < -this.walkRange && this.walkDirection == WalkDirectionLeft)
		{
			this.OnTurningPoint?.Invoke();

			this.walkDirection = WalkDirectionRight;

			this.triggerTransform.localPosition = -this.triggerPosition;

			return;
		}

		if(this.walkRange < distance && this.walkDirection == WalkDirectionRight)
		{
			this.OnTurningPoint?.Invoke();

			this.walkDirection = WalkDirectionLeft;

			this.triggerTransform.localPosition = this.triggerPosition;

			return;
		}

		// Moves walkSpeed units per second along the current direction.
		this.transform.position = (Vector2)this.transform.position + this.walkDirection * this.walkSpeed * Time.fixedDeltaTime;
	}

	#endregion

	protected void SetAction(Action action)
	{
		this.OnFixedUpdate += action;
	}

	protected void SwitchAction(Action oldAction, Action newAction)
	{
		this.OnFixedUpdate -= oldAction;
		this.OnFixedUpdate += newAction;
	}

	#region TurnAround

	protected void TurnAround()
	{
		this.OnFixedUpdate -= this.IdleWalk;

		this.animator.SetBool("Turn Phase", true);
	}

	public void TurnCompleted()
	{
		// Walking is re-added only when no action is subscribed, so it is not doubled while
		// another action is still running.
		if(this.OnFixedUpdate != null)
		{
			return;
		}

		this.OnFixedUpdate += this.IdleWalk;
	}

	public void TurnbackCompleted()
	{
		if(this.OnFixedUpdate != null)
		{
			return;
		}

		// Flips the sprite and clears the turn flag only while no action is subscribed.
		this.renderer.flipX = !this.renderer.flipX;

		this.animator.SetBool("Turn Phase", false);
	}

	#endregion
}
