/*
 * Spawns a thunderbolt at this object's position, homing on the assigned target, on each frame T
 * is first pressed.
 */
using UnityEngine;

public class ThunderSpawnerC : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private Transform target;

	[SerializeField]
	private GameObject prefab;

	#endregion

	private void Start()
	{
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.T))
		{
			var item = UnityEngine.Object.Instantiate(this.prefab, this.transform.position, Quaternion.identity);

			var thunderbolt = item.GetComponent<ThunderboltC>();

			thunderbolt.Initialize(this.target);
		}
	}
}
