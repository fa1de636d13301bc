/*
 * Short-lived bolt: every frame it randomly reshuffles the sprites, rotations and draw order of
 * its child renderers, and it destroys itself after maxTime seconds. If given a target, it nudges
 * toward it on one random axis per frame. Without a target, it falls under gravity instead.
 */
using UnityEngine;

using System.Collections.Generic;

public class ThunderboltC : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private float speed;

	[SerializeField]
	private float maxTime;

	[SerializeField]
	private List<SpriteRenderer> renderers;

	[SerializeField]
	private List<Sprite> sprites;

	[SerializeField]
	private List<Quaternion> rotations;

	private Transform target;

	private float timer;

	#endregion
	#region Methods

	public void Initialize(Transform target)
	{
		this.target = target;
	}

	private void Start()
	{
		var rigidbody = this.GetComponent<Rigidbody2D>();

		// Gravity is turned on only when no target was set before Start; calling Initialize right
		// after Instantiate sets it in time.
		if(this.target == null)
		{
			rigidbody.gravityScale = 1;
		}
	}

	private void Update()
	{
		TickVisuals();
		TickLifetime();
		TickAI();
	}

	private void TickVisuals()
	{
		renderers.Ext_Random().sprite = sprites.Ext_Random();

		renderers.Ext_Random().transform.rotation = rotations.Ext_Random();

		renderers.Ext_Random().gameObject.transform.SetAsLastSibling();
	}

	private void TickLifetime()
	{
		timer += Time.deltaTime;

		if(this.maxTime < timer)
		{
			this.target = null;

			Destroy(this.gameObject);
		}
	}

	private void TickAI()
	{
		if(target == null)
		{
			return;
		}

		Vector2 position = this.transform.position;

		// Each step is a random fraction of speed per second, applied on x or y with equal chance,
		// so the path jitters toward the target.
		var move = Time.deltaTime * UnityEngine.Random.Range(0, this.speed);

		if(UnityEngine.Random.Range(0f, 1f) < 0.5f)
		{
			if(position.x < this.target.position.x)
			{
				position.x += move;
			}
			else
			{
				position.x -= move;
			}
		}
		else
		{
			if(position.y < this.target.position.y)
			{
				position.y += move;
			}
			else
			{
				position.y -= move;
			}
		}

		this.transform.position = position;
	}

	#endregion
}
