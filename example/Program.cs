/*
 * Runs the game from the console. Main registers the scene builders and loads the title, then
 * reads one command per line. Each command becomes either a key held down in the first frame or a
 * pointer call made before any frame. Thirty frames of 1/30 second then run, and the screen items
 * that are new or changed since the last print are printed. PrintChanges builds a map of what is
 * visible from the static fields in Scenes, which each scene load refills, and keeps that map in
 * lastScreen for the next comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: starts the title, turns each command into one second of frames, with
/// its key or pointer event first, and prints what changed on screen.
/// </summary>
public static class Program
{
	/// <summary>
	/// Thirty frames of 1/30 second make one simulated second per command.
	/// </summary>
	private const int FramesPerCommand = 30;
	private const string Commands = "Commands: an empty line (a key), esc, home, wait, hover N, click N (rabbits 0 to 14), point NAME, leave NAME, test NAME (GROWTH, JUDGMENT, QUEST, COMMAND, EMPATHY), heir, noheir";

	/// <summary>
	/// Starts empty, so the first print lists every item.
	/// </summary>
	private static Dictionary<string, string> lastScreen = new Dictionary<string, string>();

	public static void Main()
	{
		Scenes.Register();
		EngineHost.LoadFirstScene( "Title" );
		Console.WriteLine( Commands );
		PrintChanges();
		string line;
		// ReadLine returns null at the end of input, which ends the loop just as a quit does.
		while ( !EngineHost.QuitRequested && ( line = Console.ReadLine() ) != null )
		{
			KeyCode key = KeyCode.None;
			string[] words = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			string command = words.Length > 0 ? words[ 0 ].ToLowerInvariant() : string.Empty;
			// The argument is upper-cased so that test names match TestNames in any case; a number
			// is unchanged by this.
			string argument = words.Length > 1 ? words[ 1 ].ToUpperInvariant() : string.Empty;
			int rabbit;
			// Selectors has fifteen entries, so only 0 to 14 are accepted. For example, "click 15"
			// fails here and falls through to the help text.
			bool isRabbit = int.TryParse( argument, out rabbit ) && rabbit >= 0 && rabbit < 15;
			bool isTest = Scenes.TestNames.Contains( argument );
			// Lambdas, so Scenes fields are read only when called, after the shown check below
			// rather than while the command is parsed.
			Func<GameObject> target = null;
			Action pointer = null;
			// An empty line stands for a key press and is sent as Return. "wait" sets nothing and
			// just runs the frames.
			if ( command == string.Empty ) { key = KeyCode.Return; }
			else if ( command == "esc" ) { key = KeyCode.Escape; }
			else if ( command == "home" ) { key = KeyCode.Home; }
			else if ( command == "wait" ) { }
			else if ( command == "hover" && isRabbit ) { target = () => Scenes.Selectors[ rabbit ].gameObject; pointer = () => Scenes.Selectors[ rabbit ].Hover(); }
			else if ( command == "click" && isRabbit ) { target = () => Scenes.Selectors[ rabbit ].gameObject; pointer = () => Scenes.Selectors[ rabbit ].Click(); }
			else if ( command == "point" && isTest ) { target = () => Scenes.Buttons[ argument ].gameObject; pointer = () => Scenes.Buttons[ argument ].Hover(); }
			else if ( command == "leave" && isTest ) { target = () => Scenes.Buttons[ argument ].gameObject; pointer = () => Scenes.Buttons[ argument ].StopHover(); }
			else if ( command == "test" && isTest ) { target = () => Scenes.Buttons[ argument ].gameObject; pointer = () => Scenes.TestManager.BeginTest( argument ); }
			else if ( command == "heir" ) { target = () => Scenes.ChooseHeirButton; pointer = () => Scenes.TestManager.ChooseHeir(); }
			else if ( command == "noheir" ) { target = () => Scenes.TestManager.NoHeirButton; pointer = () => Scenes.TestManager.ChooseNoHeir(); }
			else
			{
				// Unknown commands, and known ones with a bad argument such as "hover 20" or "test
				// SPEED", print the help and run no frames.
				Console.WriteLine( Commands );
				continue;
			}

			if ( pointer != null )
			{
				// The event system reaches only what is shown; outside the game scene its manager is gone.
				if ( Scenes.TestManager == null || !target().activeInHierarchy )
				{
					Console.WriteLine( "That is not shown." );
					continue;
				}
				// The pointer call happens before the frames, so the frames that follow see its
				// effects.
				pointer();
			}
			// Stops early once a frame asks to quit, so no frames run after the quit request.
			for ( int i = 0; i < FramesPerCommand && !EngineHost.QuitRequested; i++ )
			{
				// Only frame 0 carries the key, and RunFrame treats keys as down for that frame
				// alone, so one command is one press.
				EngineHost.RunFrame( 1f / FramesPerCommand, i == 0 && key != KeyCode.None ? new[] { key } : new KeyCode[ 0 ] );
			}
			PrintChanges();
		}
		// The loop may also end at the end of input, so this message prints only when the game
		// asked to quit.
		if ( EngineHost.QuitRequested )
		{
			Console.WriteLine( "The game quit." );
		}
	}

	/// <summary>
	/// Fields left from an unloaded scene compare equal to null, because their objects were marked
	/// destroyed. So only the current scene's items enter the map. An item that disappears is not
	/// reported; only new or changed ones are.
	/// </summary>
	private static void PrintChanges()
	{
		Dictionary<string, string> screen = new Dictionary<string, string>();
		screen[ "scene" ] = EngineHost.CurrentScene;
		if ( Scenes.Prompt != null )
		{
			// A disabled prompt is reported as blinked off instead of showing its text.
			screen[ "prompt" ] = Scenes.Prompt.enabled ? "\"" + Scenes.Prompt.text + "\"" : "(blinked off)";
		}
		if ( Scenes.CreditsText != null )
		{
			// Newlines become " / " so the credits fit on one output line.
			screen[ "credits" ] = Scenes.CreditsText.text.Replace( "\n", " / " );
			// Formatted to two decimals, so a rise smaller than 0.005 between prints shows as no
			// change.
			screen[ "credits height" ] = Scenes.CreditsText.transform.localPosition.y.ToString( "0.00" );
		}
		// TextBox being set marks the game scene. Backdrop, CrownTrack and TestManager are built
		// by the same builder, so they are read without their own null checks.
		if ( Scenes.TextBox != null )
		{
			screen[ "backdrop" ] = Scenes.Backdrop.sprite == null ? "(none)" : Scenes.Backdrop.sprite.name;
			TextBox box = Scenes.TextBox;
			// For example, an open box with a speaker and more to come prints "Advisor Bobbits:
			// Your Majesty! The Crown! [more]".
			screen[ "text" ] = !box.textBox.activeSelf ? "(closed)" :
				( box.displayName.activeSelf ? box.displayNameText.text + ": " : string.Empty ) + box.displayText.text + ( box.moreText.activeSelf ? " [more]" : string.Empty );
			if ( Scenes.CrownTrack.trackObject.activeSelf )
			{
				screen[ "crown" ] = Scenes.CrownTrack.textDisplay.text + ", slider at " + Scenes.CrownTrack.track.value.ToString( "0.0" ) + " of " + Scenes.CrownTrack.track.maxValue;
			}
			screen[ "panel" ] = Scenes.TestManager.RabbitTestPanel.activeSelf ? "shown" : "hidden";
			if ( Scenes.TestManager.RabbitTestPanel.activeSelf )
			{
				screen[ "count" ] = Scenes.TestManager.RabbitCount.text;
				screen[ "name" ] = Scenes.RabbitName.text;
				// A selector counts as selected when its border alpha is exactly 1. This gives a
				// list of IDs such as "0 1 2".
				screen[ "selected" ] = string.Join( " ", Scenes.Selectors.Where( s => s.Border.color.a == 1f ).Select( s => s.ID ) );
				// The five test buttons plus the two heir buttons; inactive ones are left out of
				// the list.
				IEnumerable<GameObject> buttons = Scenes.TestManager.TestButtons.Concat( new[] { Scenes.ChooseHeirButton, Scenes.TestManager.NoHeirButton } );
				screen[ "buttons" ] = string.Join( " | ", buttons.Where( b => b.activeSelf ).Select( b => Label( b ) ) );
			}
		}
		foreach ( AudioClip clip in EngineHost.SoundsPlayed )
		{
			Console.WriteLine( "  sound: " + clip.name );
		}
		// Cleared here so that each print lists just the sounds from the frames since the previous
		// print.
		EngineHost.SoundsPlayed.Clear();
		// An item counts as changed when its key was absent last time or its text differs.
		List<string> changes = screen.Where( item => !lastScreen.ContainsKey( item.Key ) || lastScreen[ item.Key ] != item.Value ).Select( item => "  " + item.Key + ": " + item.Value ).ToList();
		Console.WriteLine( changes.Count > 0 ? string.Join( Environment.NewLine, changes ) : "  (nothing changed)" );
		// The snapshot is replaced as a whole, so an item that leaves and later returns with the
		// same text is printed again.
		lastScreen = screen;
	}

	private static string Label( GameObject button )
	{
		// Test buttons show their current label, which changes on hover. The heir buttons have no
		// TestButton, so they are shown by object name, such as "Choose Heir".
		TestButton test = Scenes.Buttons.Values.FirstOrDefault( b => b.gameObject == button );
		return test == null ? button.name : test.uiText.text;
	}
}
