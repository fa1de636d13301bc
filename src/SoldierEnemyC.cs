/*
 * Patrolling enemy that lunges at the player. While a "Fish"-tagged collider stays in its child
 * trigger and the cooldown is over, it pushes its Rigidbody2D toward the target's side with some
 * lift and sets the run animation. It then swaps IdleWalk for Recharge until dashDelay passes.
 */
using UnityEngine;

public class SoldierEnemyC : EnemyC
{
	#region Fields

	[SerializeField]
	private float dashForce;

	[SerializeField]
	private float dashDelay;

	[SerializeField]
	private float dashLiftForce;

	private TriggerPasserC passer;

	private Rigidbody2D rigidbody;

	private float dashWait;

	#endregion
	#region Methods

	private void Awake()
	{
		this.BaseAwake();

		this.passer = this.GetComponentInChildren<TriggerPasserC>();

		this.passer.OnStay += this.StartAttackCountdown;

		this.rigidbody = this.GetComponent<Rigidbody2D>();
	}

	private void Start()
	{
		this.target = Main.Player;
	}

	private void Recharge()
	{
		this.dashWait = Mathf.Max(0, this.dashWait - Time.fixedDeltaTime);

		if(this.dashWait <= 0)
		{
			this.SwitchAction(this.Recharge, this.IdleWalk);

			this.animator.SetBool("Run Phase", false);
		}
	}

	private void StartAttackCountdown(Collider2D collider)
	{
		if(collider.tag == "Fish" && this.dashWait <= 0)
		{
			// Only the side matters: the horizontal unit vector plus lift is scaled by dashForce,
			// e.g. lift 1 and force 50 toward the left give (-50,50).
			var x = target.position.x < this.transform.position.x ? Vector2.left : Vector2.right;

			var force = x + Vector2.up * this.dashLiftForce;

			this.rigidbody.AddForce(force * this.dashForce);

			this.dashWait = this.dashDelay;

			this.SwitchAction(this.IdleWalk, this.Recharge);

			this.animator.SetBool("Run Phase", true);
		}
	}

	#endregion
}
