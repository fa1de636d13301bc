/*
 * Runs the game from standard input. Main listens for Application.quitting, loads the level and
 * hands each line to Play, then prints Status after every accepted line, or quit once quitting has
 * fired. Play turns a line into held input and contacts and runs its frames with
 * PlayerLoop.RunFrame, passing Physics as the step between FixedUpdate and Update. Physics maps
 * nouns to Level's objects through Find, sends the trigger messages and then finishes enemy turns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads an input script a line at a time, runs its frames with the stand-in's loop, sends the
/// line's contacts and the enemies' animation events, and prints a status line.
/// </summary>
public static class Program
{
	#region Fields

	private static bool quit;

	#endregion
	#region Methods

	public static void Main()
	{
		Application.quitting += () => Program.quit = true;
		Level.Load();

		string line;

		// Quit is checked before each read, so no line is read after quitting; end of input also
		// stops the loop.
		while(Program.quit == false && (line = Console.ReadLine()) != null)
		{
			if(Program.Play(line))
			{
				Console.WriteLine(Program.quit ? "quit" : Program.Status());
			}
		}
	}

	/// <summary>
	/// Runs a script line, `[N] word ...`; a line with a word not understood is named on standard
	/// error and skipped.
	/// </summary>
	public static bool Play(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		var frames = 1;
		var axis = 0f;
		var buttons = new List<string>();
		var keys = new List<KeyCode>();
		var contacts = new List<(string Verb, string Noun)>();

		// A leading number sets the frame count; 0 or a negative count runs no frame but still
		// reports status.
		if(words.Count > 0 && int.TryParse(words[0], out var count))
		{
			frames = count;
			words.RemoveAt(0);
		}

		for(var i = 0; i < words.Count; i++)
		{
			switch(words[i])
			{
				case "left":
					axis = -1;
					break;
				case "right":
					axis = 1;
					break;
				case "jump":
					buttons.Add("Jump");
					break;
				case "dash":
					buttons.Add("Dash");
					break;
				case "t":
					keys.Add(KeyCode.T);
					break;
				case "escape":
					keys.Add(KeyCode.Escape);
					break;
				// Near takes only soldier or monk. Touch and leave take ground, soldier, king,
				// bush or exit, and bolt only while an active bolt exists. Any other noun, or a
				// missing one, falls to default and skips the whole line before any frame runs.
				case "touch" or "leave" or "near" when i + 1 < words.Count && (words[i] == "near" ? words[i + 1] is "soldier" or "monk" : words[i + 1] is "ground" or "soldier" or "king" or "bush" or "exit" || words[i + 1] == "bolt" && Program.Find("bolt") != null):
					contacts.Add((words[i], words[++i]));
					break;
				default:
					Console.Error.WriteLine("skipped, not understood: " + string.Join(" ", words.Skip(i)));
					return false;
			}
		}

		for(var frame = 0; frame < frames && Program.quit == false; frame++)
		{
			// Input is set anew each frame, so buttons count as held for the whole line. A held
			// key is down only in its first frame, because EndFrame copies Keys into the last
			// frame's set.
			Input.Buttons.Clear();
			Input.Buttons.UnionWith(buttons);
			Input.Keys.Clear();
			Input.Keys.UnionWith(keys);
			Input.Axes["Horizontal"] = axis;
			// Contacts repeat in every frame of the line, so "3 touch soldier" sends
			// OnTriggerEnter2D three times.
			PlayerLoop.RunFrame(() => Program.Physics(contacts));
		}

		return true;
	}

	/// <summary>
	/// Contacts as the physics engine sends them, then the animation clips' events.
	/// </summary>
	private static void Physics(List<(string Verb, string Noun)> contacts)
	{
		var player = Level.Player.GetComponent<Collider2D>();

		foreach(var (verb, noun) in contacts)
		{
			var message = verb == "touch" ? "OnTriggerEnter2D" : verb == "leave" ? "OnTriggerExit2D" : "OnTriggerStay2D";
			var other = Program.Find(noun);

			if(other == null)
			{
				// The bolt has left during the line.
				continue;
			}

			// A near contact goes to the enemy's sight child, the first TriggerPasserC in its
			// hierarchy, with the fish's solid collider.
			if(verb == "near")
			{
				other.transform.GetComponentInChildren<TriggerPasserC>().gameObject.SendMessage(message, player);
			}
			else if(other == Level.Bush || other == Level.Exit)
			{
				other.SendMessage(message, player);
			}
			else
			{
				// Other bodies are reported to the fish's trigger child, with that body's collider
				// as the other.
				Level.Player.transform.GetComponentInChildren<TriggerPasserC>().gameObject.SendMessage(message, other.GetComponent<Collider2D>());
			}
		}

		foreach(var enemy in new[] { Level.Soldier, Level.Monk })
		{
			// A turn's clips end with these events, one after the other.
			if(enemy.GetComponent<Animator>().GetBool("Turn Phase"))
			{
				enemy.SendMessage("TurnbackCompleted");
				enemy.SendMessage("TurnCompleted");
			}
		}
	}

	/// <summary>
	/// Bolt gives the first active ThunderboltC's object, or null when none is flying; the inactive
	/// prefab never counts.
	/// </summary>
	private static GameObject Find(string noun) => noun switch
	{
		"ground" => Level.Ground,
		"soldier" => Level.Soldier,
		"monk" => Level.Monk,
		"king" => Level.King,
		"bush" => Level.Bush,
		"exit" => Level.Exit,
		"bolt" => UnityEngine.Object.FindObjectsOfType<ThunderboltC>().FirstOrDefault()?.gameObject,
		_ => null
	};

	public static string Status()
	{
		var bolts = UnityEngine.Object.FindObjectsOfType<ThunderboltC>();

		return string.Join(" ",
			"scene=" + SceneManager.Loaded,
			"player=" + Program.Show(Level.Player.transform.position),
			"velocity=" + Program.Show(Level.Player.GetComponent<Rigidbody2D>().velocity),
			"flip=" + Level.Player.GetComponent<SpriteRenderer>().flipX,
			"layer=" + Level.Player.layer,
			"color=" + Program.Show(Level.Player.GetComponent<SpriteRenderer>().color),
			"camera=" + Program.Show(Level.Camera.transform.position),
			"sounds=" + Level.Player.GetComponent<AudioSource>().Plays,
			"soldier=" + Program.Show(Level.Soldier.transform.position),
			"soldierVelocity=" + Program.Show(Level.Soldier.GetComponent<Rigidbody2D>().velocity),
			"soldierFlip=" + Level.Soldier.GetComponent<SpriteRenderer>().flipX,
			"run=" + Level.Soldier.GetComponent<Animator>().GetBool("Run Phase"),
			"monk=" + Program.Show(Level.Monk.transform.position),
			"monkFlip=" + Level.Monk.GetComponent<SpriteRenderer>().flipX,
			"bolts=" + bolts.Length,
			"bolt=" + (bolts.Length == 0 ? "-" : Program.Show(bolts[0].transform.position)),
			"king=" + Program.Show(Level.King.GetComponent<SpriteRenderer>().color));
	}

	/// <summary>
	/// Positions are Vector3 and lose z in the implicit conversion to Vector2.
	/// </summary>
	private static string Show(Vector2 vector) => Program.Show(vector.x, vector.y);

	private static string Show(Color color) => Program.Show(color.r, color.g, color.b);

	/// <summary>
	/// Two decimals in the invariant culture, so 0.5 prints as 0.50 on any machine.
	/// </summary>
	private static string Show(params float[] values) => string.Join(",", values.Select(value => value.ToString("0.00", CultureInfo.InvariantCulture)));

	#endregion
}
