/*
 * Registers itself as Main.King so the player can start its death, which copies a list of 150
 * greens into killedBy. Each fixed step then shows the last remaining colour and removes it; once
 * the list is empty, scene 0 is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class KingC : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private SpriteRenderer renderer;

	private List<Color> killedBy;

	private List<Color> thunderboltColors;

	private List<Color> poisoningColors;

	#endregion
	#region Properties

	private bool Alive => killedBy == null;

	#endregion
	#region Methods

	private void Awake()
	{
		Main.King = this;

		this.InitializePoisoningColors();
		this.InitializeThunderboltColors();
	}

	private void FixedUpdate()
	{
		if(this.Alive)
		{
			return;
		}

		KillProcess();
	}

	private void InitializeThunderboltColors()
	{
		this.thunderboltColors = new List<Color>();

		for(var i = 0; i < 150; i++)
		{
			var gray = UnityEngine.Random.Range(0.5f, 1);

			this.thunderboltColors.Add(new Color(gray, gray, gray));
		}
	}

	private void InitializePoisoningColors()
	{
		this.poisoningColors = new List<Color>();

		for(var i = 0; i < 150; i++)
		{
			// Green rises from 0 to 149/150, so popping from the end fades the sprite from
			// near-green to black.
			var green = (float)i / 150;

			this.poisoningColors.Add(new Color(0, green, 0));
		}
	}
	/// <summary>
	/// Every call restarts the fade from a fresh full copy.
	/// </summary>
	public void TryKill()
	{
		this.KillByPoisoning();
	}

	private void KillByThunderbolt()
	{
		this.killedBy = new List<Color>(this.thunderboltColors);
	}

	private void KillByPoisoning()
	{
		this.killedBy = new List<Color>(this.poisoningColors);
	}

	private void KillProcess()
	{
		if(0 < this.killedBy.Count)
		{
			var index = this.killedBy.Count - 1;

			var color = this.killedBy[index];

			this.killedBy.RemoveAt(index);

			this.renderer.color = color;
		}
		else
		{
			SceneManager.LoadScene(0);
		}
	}

	#endregion
}
