/*
 * Runs the example level with a fixed seed, lets it play for 3 seconds, taps the ground at (4, 0,
 * 6) through its screen point, then prints the score, the shown life and every Player-tagged
 * object after 1 and 3 more seconds.
 */
using UnityEngine;

/// <summary>Starts the game: builds the level, runs it, touches the ground once and prints the screen.</summary>
public static class Program
{
	public static void Main()
	{
		// A fixed seed makes Random give the same sequence on each run.
		Random.InitState(1);
		easy level = Level.Build();
		Engine.Run(3);
		Print(level, "after 3 s");
		Vector3 target = new Vector3(4, 0, 6);
		Level.Touch(Level.ScreenPoint(target));
		System.Console.WriteLine("== touch on the ground at " + level.hit_pos.position);
		Engine.Run(1);
		Print(level, "walking");
		Engine.Run(3);
		Print(level, "after the walk");
	}

	static void Print(easy level, string when)
	{
		System.Console.WriteLine("== " + when + " (t = " + Time.time.ToString("F2") + " s)");
		System.Console.WriteLine("   score: " + Level.score_text.text + "   life: " + Level.Shown(level.UIlife) + " of 5");
		foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
			System.Console.WriteLine("   " + who.name + " at " + who.transform.position);
	}
}
