/*
 * Forwards 2D trigger enter, stay and exit events to public delegates, so other components can
 * react to this object's trigger. Colliders that are themselves triggers are ignored.
 */
using System;
using UnityEngine;

public class TriggerPasserC : MonoBehaviour
{
	#region Fields

	public Action<Collider2D> OnEnter;

	public Action<Collider2D> OnStay;

	public Action<Collider2D> OnExit;

	#endregion
	#region Methods

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(OnEnter != null && collider.isTrigger == false)
		{
			OnEnter.Invoke(collider);
		}
	}

	public void OnTriggerStay2D(Collider2D collider)
	{
		if(OnStay != null && collider.isTrigger == false)
		{
			OnStay.Invoke(collider);
		}
	}

	public void OnTriggerExit2D(Collider2D collider)
	{
		if(OnExit != null && collider.isTrigger == false)
		{
			OnExit.Invoke(collider);
		}
	}

	#endregion
}
