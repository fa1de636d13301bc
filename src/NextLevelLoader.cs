/*
 * Loads scene 1 when a non-trigger collider enters this object's TriggerPasserC, storing the index
 * so that a player death reloads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelLoader : MonoBehaviour
{
	#region UnityMethods

	private void Awake()
	{
		var passer = this.GetComponent<TriggerPasserC>();

		passer.OnEnter += this.LoadNextLevel;
	}

	#endregion

	private void LoadNextLevel(Collider2D collider)
	{
		Main.CurrentScene = 1;

		SceneManager.LoadScene(Main.CurrentScene);
	}
}
