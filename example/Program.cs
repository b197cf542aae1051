using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The frame loop: each line of standard input is one frame of 0.02 s, its words the keys held in
/// it. Prints the score and lives texts and the popup's text when they change, as a player sees them.
/// </summary>
public static class Program {
	static void Main() {
		Scenes.Register();
		Scenes.BuildSplash();
		string score = "", lives = "", popup = "";
		bool button = false;
		string line;
		while (!Engine.quit && null != (line = Console.ReadLine())) {
			var keys = new List<KeyCode>();
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key)) {
					keys.Add(key);
				}
				else {
					Console.Error.WriteLine("No key is named " + word);
				}
			}
			Engine.Frame(0.02f, keys.ToArray());
			Scenes game = Scenes.s_game;
			if (null == game) {
				continue;
			}
			Print(ref score, game.m_score.m_text);
			Print(ref lives, game.m_lives.m_livesText);
			Print(ref popup, game.m_popup.m_text);
			bool shown = game.m_popup.m_button.activeInHierarchy;
			if (shown && !button) {
				Console.WriteLine("[the popup's button shows]");
			}
			button = shown;
		}
		if (Engine.quit) {
			Console.WriteLine("[quit]");
		}
	}

	/// <summary>
	/// Prints a text that shows when it changes, as a player would see it.
	/// </summary>
	static void Print(ref string last, UnityEngine.UI.Text text) {
		string now = text.gameObject.activeInHierarchy ? text.text : "";
		if (now != last && "" != now) {
			Console.WriteLine(now);
		}
		last = now;
	}
}
