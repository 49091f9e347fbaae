/*
 * Tests the game's scripts through the same engine and scene builders that the console host uses.
 * The constructor resets EngineHost and registers the builders again, so each test starts from an
 * empty world. Helpers advance the game in seconds of thirty frames, with a key only in the first
 * frame. They also call selector and TestManager methods directly, as pointer events. Assertions
 * then read the text box, crown track and panel fields stored in Scenes, and GlobalState. Some
 * tests call game classes directly with fixed stats or a seeded random source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test builds the scene it needs with example/'s Scenes and drives it as a player would:
/// a second of frames per key, and the same pointer calls as the example's commands.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test. Reset also
	/// clears the scene builders, which is why Register runs again.
	/// </summary>
	public GameTests()
	{
		EngineHost.Reset();
		Scenes.Register();
	}

	private static TestManager Tests
	{
		get { return Scenes.TestManager; }
	}

	/// <summary>
	/// The current message alone, without the speaker name or the more marker.
	/// </summary>
	private static string Shown
	{
		get { return Scenes.TextBox.displayText.text; }
	}

	/// <summary>
	/// The same second of frames as one console command: the key is down in frame 0 only.
	/// </summary>
	private static void Second( KeyCode key = KeyCode.None )
	{
		for ( int i = 0; i < 30; i++ )
		{
			EngineHost.RunFrame( 1f / 30f, i == 0 && key != KeyCode.None ? new[] { key } : new KeyCode[ 0 ] );
		}
	}

	/// <summary>
	/// Each press gets a full second of frames before the next one.
	/// </summary>
	private static void Keys( int count )
	{
		for ( int i = 0; i < count; i++ )
		{
			Second( KeyCode.Return );
		}
	}

	// Ends with the first intro message shown.
	private static void StartGame()
	{
		// Loads the game directly, skipping the title. The first frame of the following second
		// runs Awake, OnEnable and Start for the new objects.
		EngineHost.LoadFirstScene( "Game" );
		Second();
	}

	// Ends with the test panel open for picking.
	private static void ToTestPanel()
	{
		StartGame();
		// The first seven keys step through the intro, the eighth reaches the week-start message,
		// and the last two open the panel.
		Keys( 10 );
	}

	private static void Click( params int[] rabbits )
	{
		foreach ( int r in rabbits )
		{
			// Calls Click directly, as the console host does after its shown check; no frame runs
			// between clicks.
			Scenes.Selectors[ r ].Click();
		}
	}

	private static bool Selected( int rabbit )
	{
		// Selection is read from the border alpha, the same way the host reads it.
		return Scenes.Selectors[ rabbit ].Border.color.a == 1f;
	}

	private static Rabbit RabbitAt( int rabbit )
	{
		// Index r matches selector r, as the hover test checks by name.
		return GlobalState.Get().rabbitManager.Rabbits[ rabbit ];
	}

	// Tests rabbits 0 to 3, then reads the event and the results: ends on the week's end.
	private static void TestFourAndReadResults()
	{
		// After the second that starts the test, the six keys go as follows: one to the return
		// message, four through the rabbits' results, and one to the week's end.
		Click( 0, 1, 2, 3 );
		Tests.BeginTest( "QUEST" );
		Second();
		Keys( 6 );
	}

	private static AudioClip LastSound()
	{
		// Tests never clear SoundsPlayed, so this is the latest sound since the reset.
		return EngineHost.SoundsPlayed.Last();
	}

	[Fact]
	public void TitleBlinksItsPromptAndAKeyStartsTheGameButEscapeQuits()
	{
		EngineHost.LoadFirstScene( "Title" );
		HashSet<bool> seen = new HashSet<bool>();
		// Frames without keys; the prompt's enabled flag must take both values within the second.
		for ( int i = 0; i < 30; i++ )
		{
			EngineHost.RunFrame( 1f / 30f );
			seen.Add( Scenes.Prompt.enabled );
		}
		Assert.Equal( 2, seen.Count );

		// Escape sets the quit flag but leaves the scene in place. Frames still run afterwards, so
		// the following Return loads the game.
		Second( KeyCode.Escape );
		Assert.Equal( "Title", EngineHost.CurrentScene );
		Assert.True( EngineHost.QuitRequested );

		Second( KeyCode.Return );
		Assert.Equal( "Game", EngineHost.CurrentScene );
	}

	[Fact]
	public void TitleMusicLivesOnAndTheGamesCopyDestroysItself()
	{
		EngineHost.LoadFirstScene( "Title" );
		Second();
		// The title's player is kept across the load, while the game's new player compares equal
		// to null after the end-of-frame Destroys.
		MusicPlayer title = Scenes.Music;
		Second( KeyCode.Return );
		Assert.False( title == null );
		Assert.True( Scenes.Music == null );
	}

	[Fact]
	public void IntroShowsEightMessagesOneAKeyThenTheCrownTrack()
	{
		StartGame();
		Assert.Equal( "Your Majesty! The Crown!", Shown );
		Assert.Equal( "Advisor Bobbits", Scenes.TextBox.displayNameText.text );
		Assert.True( Scenes.TextBox.displayName.activeSelf );
		Assert.True( Scenes.TextBox.moreText.activeSelf );
		Assert.False( Scenes.CrownTrack.trackObject.activeSelf );

		// Home and Escape must not advance the text.
		Second( KeyCode.Home );
		Second( KeyCode.Escape );
		Assert.Equal( "Your Majesty! The Crown!", Shown );

		// Six more keys reach the seventh message, which still shows the more marker; the eighth
		// and last intro message has none.
		Keys( 6 );
		Assert.True( Scenes.TextBox.moreText.activeSelf );
		Keys( 1 );
		Assert.Equal( "Yes. Have every family send their best rabbit. I shall test them.", Shown );
		Assert.False( Scenes.TextBox.moreText.activeSelf );

		Keys( 1 );
		Assert.True( Scenes.CrownTrack.trackObject.activeSelf );
		Assert.Equal( "10 Weeks Remaining", Scenes.CrownTrack.textDisplay.text );
		Second();
		// One second after the track appears, the slider reads 5, which is 15 minus the ten weeks
		// remaining.
		Assert.Equal( 5f, Scenes.CrownTrack.track.value );
	}

	[Fact]
	public void WeekStartCountsTheWeeks()
	{
		StartGame();
		Keys( 8 );
		Assert.Equal( "It's the start of week six. You have ten weeks to find an heir for the rabbitdom.", Shown );
		// Week-start messages have no speaker.
		Assert.False( Scenes.TextBox.displayName.activeSelf );
	}

	[Fact]
	public void PickingFourRabbitsCountsDownAndRefusesAFifth()
	{
		ToTestPanel();
		// Hover writes the rabbit's full name into the shared label.
		Scenes.Selectors[ 3 ].Hover();
		Assert.Equal( RabbitAt( 3 ).GivenName + " " + RabbitAt( 3 ).FamilyName, Scenes.RabbitName.text );

		Click( 0 );
		Assert.True( Selected( 0 ) );
		Assert.Equal( "3 More Rabbits Needed", Tests.RabbitCount.text );
		// A second click on a selected rabbit unselects it.
		Click( 0 );
		Assert.False( Selected( 0 ) );
		Click( 0, 1, 2, 3 );
		Assert.Equal( "Ready!", Tests.RabbitCount.text );
		// All four slots are full, so the fifth rabbit is refused and stays unselected.
		Click( 4 );
		Assert.False( Selected( 4 ) );
		Assert.DoesNotContain( 4, Tests.RabbitsTesting );

		// A button hovered when the panel closes is unhovered when the next week shows it.
		Scenes.Buttons[ "GROWTH" ].Hover();
		Assert.Equal( "> Growth <", Scenes.Buttons[ "GROWTH" ].uiText.text );
		Tests.BeginTest( "GROWTH" );
		Second();
		// Nine keys: the return message, four results, the week's end, the next week's start, and
		// two more to reopen the panel.
		Keys( 9 );
		Assert.True( Tests.RabbitTestPanel.activeSelf );
		Assert.Equal( "Growth", Scenes.Buttons[ "GROWTH" ].uiText.text );
		Assert.Equal( 24, Scenes.Buttons[ "GROWTH" ].uiText.fontSize );
		// The slots and selections are cleared for the new week.
		Assert.Equal( "4 More Rabbits Needed", Tests.RabbitCount.text );
		Assert.False( Selected( 0 ) );
	}

	[Fact]
	public void ATestStartsOnlyWithFourRabbits()
	{
		ToTestPanel();
		Click( 0, 1, 2 );
		// With three rabbits the begin is refused: clip 0 plays and the state stays TEST.
		Tests.BeginTest( "JUDGMENT" );
		Second();
		Assert.Same( Tests.audioClips[ 0 ], LastSound() );
		Assert.True( Tests.RabbitTestPanel.activeSelf );
		Assert.Equal( GameState.TEST, GlobalState.Get().state );

		Click( 3 );
		// With four, the test starts at once: clip 2 plays and the panel closes before any frame
		// runs.
		Tests.BeginTest( "JUDGMENT" );
		Assert.Same( Tests.audioClips[ 2 ], LastSound() );
		Assert.False( Tests.RabbitTestPanel.activeSelf );
		Second();
		Assert.StartsWith( "The week passes quickly", Shown );
	}

	[Fact]
	public void ResultsReportEachRabbitByName()
	{
		ToTestPanel();
		Click( 0, 1, 2, 3 );
		Tests.BeginTest( "QUEST" );
		Second();
		Keys( 1 );
		Assert.StartsWith( "Your rabbits have returned", Shown );
		for ( int slot = 0; slot < 4; slot++ )
		{
			Keys( 1 );
			Assert.Contains( RabbitAt( slot ).GivenName, Shown );
			// No # or % mark may remain after names are applied.
			Assert.DoesNotContain( "#", Shown );
			Assert.DoesNotContain( "%", Shown );
		}
	}

	[Fact]
	public void WeekEndTakesAWeekOffTheCrown()
	{
		ToTestPanel();
		TestFourAndReadResults();
		// The week is spelled out in words; six here.
		Assert.Equal( "End of week six.", Shown );
		Keys( 1 );
		Assert.Equal( "9 Weeks Remaining", Scenes.CrownTrack.textDisplay.text );
		Assert.Equal( "It's the start of week seven. You have nine weeks to find an heir for the rabbitdom.", Shown );
	}

	[Fact]
	public void AnHeirDuringATestWeekMustBeExactlyOneRabbit()
	{
		ToTestPanel();
		// With none or two rabbits selected, choosing only changes the count text. Unselecting 1
		// then leaves rabbit 0 as the heir.
		Tests.ChooseHeir();
		Assert.Equal( "But which rabbit?", Tests.RabbitCount.text );
		Click( 0, 1 );
		Tests.ChooseHeir();
		Assert.Equal( "Select Only 1 Heir!", Tests.RabbitCount.text );
		Click( 1 );
		Tests.ChooseHeir();
		Second();
		Assert.StartsWith( "And so, Queen Beatrix Silktail named " + RabbitAt( 0 ).GivenName + " " + RabbitAt( 0 ).FamilyName, Shown );
		Assert.False( Tests.RabbitTestPanel.activeSelf );
	}

	[Fact]
	public void TheFinalWeekEndsWithPleasAndTheHeirOnlyPanel()
	{
		StartGame();
		// One week left, set before the intro ends, makes the next week-start the last: week
		// fifteen with "only one week".
		GlobalState.Get().WeeksRemaining = 1;
		Keys( 8 );
		Assert.Equal( "It's the start of week fifteen. You have only one week to find an heir for the rabbitdom.", Shown );
		Keys( 2 );
		TestFourAndReadResults();
		Assert.Equal( "End of week fifteen.", Shown );
		Keys( 1 );
		Assert.StartsWith( "My dear lady Silktail.", Shown );
		Keys( 2 );
		Assert.StartsWith( "Take as much time as you must", Shown );
		Keys( 1 );
		Assert.True( Tests.RabbitTestPanel.activeSelf );
		// In the final panel the test buttons are hidden, leaving only the heir choice.
		Assert.All( Tests.TestButtons, b => Assert.False( b.activeSelf ) );
		Assert.Equal( "Select 1 Heir", Tests.RabbitCount.text );
		Click( 2 );
		Assert.Equal( "Is this our heir?", Tests.RabbitCount.text );
		// A second rabbit is refused while one is selected; clicking 2 again unselects it.
		Click( 5 );
		Assert.False( Selected( 5 ) );
		Click( 2 );
		Assert.Equal( "Select 1 Heir", Tests.RabbitCount.text );

		// No Heir is chosen with no rabbit selected.
		Tests.ChooseNoHeir();
		Second();
		Assert.StartsWith( "But Queen Beatrix did not name an heir", Shown );
	}

	[Fact]
	public void TheEndingFollowsTheHeirsStatsThenTheCreditsRiseAndReturnToTheTitle()
	{
		string[] tiers = { "led the rabbitdom for a very long time", "managed to get some support", "rule stared out rather rough", "reign began with very questionable practices" };
		// Each row gives the heir's five stats. The rows differ only in the second and third
		// values, from 100 and 60 down to 40 and 40, and row i must reach ending phrase i.
		int[][] stats = { new[] { 100, 100, 60, 50, 50 }, new[] { 100, 100, 50, 50, 50 }, new[] { 100, 70, 50, 50, 50 }, new[] { 100, 40, 40, 50, 50 } };
		for ( int tier = 0; tier < 4; tier++ )
		{
			// The constructor ran once for this test, so each tier resets the world itself.
			EngineHost.Reset();
			Scenes.Register();
			ToTestPanel();
			RabbitAt( 0 ).Stats = stats[ tier ];
			Click( 0 );
			Tests.ChooseHeir();
			Second();
			Keys( 2 );
			Assert.Contains( tiers[ tier ], Shown );
		}

		// After the last tier's ending, one key still stays in the game and the next one loads the
		// credits.
		Keys( 1 );
		Assert.Equal( "Game", EngineHost.CurrentScene );
		Keys( 1 );
		Assert.Equal( "Credits", EngineHost.CurrentScene );
		// Ten seconds give the rise time to reach yEnd. It must stop within one frame's step,
		// 2/30, above yEnd and not move during the next second.
		for ( int i = 0; i < 10; i++ )
		{
			Second();
		}
		float top = Scenes.CreditsText.transform.localPosition.y;
		Assert.InRange( top, Scenes.CreditsRise.yEnd, Scenes.CreditsRise.yEnd + Scenes.CreditsRise.speed / 30f );
		Second();
		Assert.Equal( top, Scenes.CreditsText.transform.localPosition.y );
		// A key in the credits returns to the title.
		Second( KeyCode.Return );
		Assert.Equal( "Title", EngineHost.CurrentScene );
	}

	[Fact]
	public void HomeSavesAScreenshotNamedInTheLogAndLeavesTheTextBox()
	{
		StartGame();
		// Console output is captured around the Home press; the logged text must be just the
		// screenshot's file name.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut( log );
		Second( KeyCode.Home );
		Console.SetOut( console );
		string name = log.ToString().Trim();
		Assert.Matches( "^Screenshot_[0-9]+\\.png$", name );
		Assert.True( File.Exists( name ) );
		// The file is written to the working folder, so the test removes it.
		File.Delete( name );
		Assert.Equal( "Your Majesty! The Crown!", Shown );
	}

	[Fact]
	public void ATestMessageShowsAndOnceReadLeavesOneWeek()
	{
		StartGame();
		// A queued test message takes over the text box. Once it is read with a key, the list is
		// emptied and the crown shows one week left.
		GlobalState.Get().TestMessage.Add( new Message( "Skip to the end.", "Tester", null, null ) );
		Second();
		Assert.Equal( "Skip to the end.", Shown );
		Assert.Equal( "Tester", Scenes.TextBox.displayNameText.text );
		Second( KeyCode.Return );
		Assert.Empty( GlobalState.Get().TestMessage );
		Assert.Equal( "1 Weeks Remaining", Scenes.CrownTrack.textDisplay.text );
	}

	[Fact]
	public void ResetGameVariablesForgetsTheStateAndDestroysItAfterTheFrame()
	{
		StartGame();
		GlobalState state = GlobalState.Get();
		// Get returns null at once, but the old object compares equal to null only after a frame
		// runs its Destroys.
		GlobalState.ResetGameVariables();
		Assert.Null( GlobalState.Get() );
		Assert.False( state == null );
		TextWriter errors = Console.Error;
		// Call logs script exceptions from this frame to the error stream, which is muted here.
		Console.SetError( TextWriter.Null );
		EngineHost.RunFrame( 1f / 30f );
		Console.SetError( errors );
		Assert.True( state == null );
	}

	[Fact]
	public void FifteenRabbitsWithUniqueNamesAndStatsInStepsOfTen()
	{
		StartGame();
		List<Rabbit> rabbits = GlobalState.Get().rabbitManager.Rabbits;
		Assert.Equal( 15, rabbits.Count );
		Assert.Equal( 15, rabbits.Select( r => r.GivenName ).Distinct().Count() );
		Assert.Equal( 15, rabbits.Select( r => r.FamilyName ).Distinct().Count() );
		foreach ( Rabbit r in rabbits )
		{
			// Each stat is a multiple of ten from 20 to 100, and a rabbit's five stats sum to
			// between 240 and 360.
			Assert.All( r.Stats, s => Assert.True( s % 10 == 0 && s >= 20 && s <= 100 ) );
			Assert.InRange( r.Stats.Sum(), 240, 360 );
		}
	}

	[Fact]
	public void TestRabbitNeedsThirtyInBothStatsAndNamesItsOutcome()
	{
		Test test = Test.GenerateGrowthTest();
		Rabbit r = new Rabbit { GivenName = "Clover", FamilyName = "Longear" };
		int successes;
		// A 20 in the fifth stat, or in the fourth below, fails the thirty minimum, giving -1 and
		// the did-not-attempt text.
		r.Stats = new[] { 50, 50, 50, 50, 20 };
		Assert.Equal( "I am afraid that Clover Longear did not attempt the test at all. At least, not that I can discern.", test.TestRabbit( r, out successes ) );
		Assert.Equal( -1, successes );
		r.Stats = new[] { 50, 50, 50, 20, 50 };
		test.TestRabbit( r, out successes );
		Assert.Equal( -1, successes );

		r.Stats = new[] { 50, 50, 50, 30, 60 };
		// A fixed seed makes the hundred draws repeatable. With 30 and 60, they must produce fail,
		// part success and success, each with its own text after names are applied.
		UnityEngine.Random.InitState( 7 );
		string[] texts = { test.TextFail, test.TextPartSuccess, test.TextSuccess };
		HashSet<int> seen = new HashSet<int>();
		for ( int i = 0; i < 100; i++ )
		{
			string text = test.TestRabbit( r, out successes );
			Assert.Equal( RabbitManager.ApplyNames( texts[ successes ], r ), text );
			seen.Add( successes );
		}
		Assert.Equal( 3, seen.Count );
	}

	[Fact]
	public void GenerateRabbitSpendsTwoStepsAPointAndCapsStatsAtOneHundred()
	{
		// An argument of 7 gives a sum of 240, and 20 caps every stat at 100.
		Assert.Equal( 240, Rabbit.GenerateRabbit( 7 ).Stats.Sum() );
		Assert.All( Rabbit.GenerateRabbit( 20 ).Stats, s => Assert.Equal( 100, s ) );
	}

	[Fact]
	public void NumberToWordsCoversZeroToFifteenOnly()
	{
		Assert.Equal( "zero", GlobalState.NumberToWords( 0 ) );
		Assert.Equal( "fifteen", GlobalState.NumberToWords( 15 ) );
		// Out-of-range numbers return the error text instead of throwing.
		Assert.Equal( "!ERROR", GlobalState.NumberToWords( -1 ) );
		Assert.Equal( "!ERROR", GlobalState.NumberToWords( 16 ) );
	}

	[Fact]
	public void TestSlotsHoldFourRabbitsAndRemoveOnlyOnesThere()
	{
		// A lone TestManager outside any scene; its slots hold rabbit IDs, with -1 for an empty
		// slot.
		TestManager manager = new GameObject( "TestManager" ).AddComponent<TestManager>();
		manager.SetTest( Test.GenerateQuestTest() );
		Assert.False( manager.RemoveRabbit( 7 ) );
		Assert.True( manager.AddRabbit( 7 ) && manager.AddRabbit( 8 ) && manager.AddRabbit( 9 ) && manager.AddRabbit( 10 ) );
		Assert.False( manager.AddRabbit( 11 ) );
		Assert.Equal( new[] { 7, 8, 9, 10 }, manager.RabbitsTesting );
		// Removing 8 leaves -1 in its slot. The next add fills that empty slot instead of being
		// refused.
		Assert.True( manager.RemoveRabbit( 8 ) );
		Assert.Equal( new[] { 7, -1, 9, 10 }, manager.RabbitsTesting );
		Assert.True( manager.AddRabbit( 11 ) );
		Assert.Equal( new[] { 7, 11, 9, 10 }, manager.RabbitsTesting );
	}

	[Fact]
	public void DisplayMessageWithoutIgnoringKeepsWaitingMessages()
	{
		StartGame();
		List<Message> other = new List<Message> { new Message( "Not now.", string.Empty, null, null ) };
		// With the intro already showing, passing false is refused and the intro goes on as
		// before.
		Assert.False( Scenes.TextBox.DisplayMessage( other, null, false ) );
		Keys( 7 );
		Assert.Equal( "Yes. Have every family send their best rabbit. I shall test them.", Shown );
		Keys( 1 );
		Assert.StartsWith( "It's the start of week six.", Shown );
	}
}
