/*
 * Patrolling enemy that, while a "Fish"-tagged collider stays in its child trigger, spawns the
 * prefab with its ThunderboltC aimed at the player. It then swaps IdleWalk for Recharge until
 * spawnDelay has elapsed.
 */
using UnityEngine;

public class MonkEnemyC : EnemyC
{
	[SerializeField]
	private GameObject prefab;

	[SerializeField]
	private float spawnDelay;

	private TriggerPasserC passer;

	private float spawnWait;

	private void Awake()
	{
		this.BaseAwake();

		this.passer = this.GetComponentInChildren<TriggerPasserC>();

		this.passer.OnStay += this.StartAttackCountdown;
	}

	private void Recharge()
	{
		this.spawnWait = Mathf.Max(0, this.spawnWait - Time.fixedDeltaTime);

		if(this.spawnWait <= 0)
		{
			this.SwitchAction(this.Recharge, this.IdleWalk);
		}
	}

	private void StartAttackCountdown(Collider2D collider)
	{
		// OnStay fires every physics step, so the cooldown check prevents repeated spawns.
		if(collider.tag == "Fish" && this.spawnWait <= 0)
		{
			var item = UnityEngine.Object.Instantiate(this.prefab, this.transform.position, Quaternion.identity);

			var thunder = item.GetComponent<ThunderboltC>();

			thunder.Initialize(this.target);

			this.spawnWait = this.spawnDelay;

			this.SwitchAction(this.IdleWalk, this.Recharge);
		}
	}
}
