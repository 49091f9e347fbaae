/*
 * Builds each scene in code and registers three builders, Title, Game and Credits, with
 * EngineHost. EngineHost calls one of them on each scene load, after removing the objects not
 * marked to keep. Each builder creates objects through Add, which makes a named object, parents it
 * when asked and attaches one component. The builder then fills that component's fields and stores
 * the ones that the console host and tests read in the public static fields. Those fields keep
 * pointing at the last built objects, which compare equal to null once their scene is unloaded.
 * Children of a hidden parent are hidden with it, which is how the text box, crown track and test
 * panel start closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's Unity scenes hold, with their fields set as the
/// inspector would set them. Sprites and clips are blank placeholders that carry only a name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The keys of Buttons and the order of TestManager.TestButtons both follow this array, and the
	/// console host checks test names against it.
	/// </summary>
	public static readonly string[] TestNames = { "GROWTH", "JUDGMENT", "QUEST", "COMMAND", "EMPATHY" };

	// What the host shows and points at, from the scenes last built.
	public static Text Prompt;
	public static Text CreditsText;
	public static RiseText CreditsRise;
	public static SpriteRenderer Backdrop;
	public static TextBox TextBox;
	public static CrownTrack CrownTrack;
	public static TestManager TestManager;
	public static Text RabbitName;
	/// <summary>
	/// Indexed by rabbit 0 to 14; each selector's ID equals its index.
	/// </summary>
	public static RabbitSelector[] Selectors;
	/// <summary>
	/// Keyed by the upper-case names in TestNames.
	/// </summary>
	public static Dictionary<string, TestButton> Buttons;
	public static GameObject ChooseHeirButton;
	public static MusicPlayer Music;

	/// <summary>
	/// Must run before LoadFirstScene, and again after EngineHost.Reset, which clears the
	/// registered builders.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene( "Title", BuildTitle );
		EngineHost.RegisterScene( "Game", BuildGame );
		EngineHost.RegisterScene( "Credits", BuildCredits );
	}

	private static void BuildTitle()
	{
		Prompt = Add<Text>( "Prompt" );
		Prompt.text = "Press any key";
		Blink blink = Prompt.gameObject.AddComponent<Blink>();
		blink.objToBlink = Prompt;
		// At 30 frames a second, the title test expects the prompt to be both enabled and disabled
		// within one second.
		blink.delay = 0.4f;

		GameObject controls = new GameObject( "Controls" );
		// sceneTarget must name a registered builder. RequestScene logs an unregistered name as an
		// error and loads nothing.
		controls.AddComponent<ChangeSceneOnAnyKey>().sceneTarget = "Game";
		controls.AddComponent<CaptureEscapes>();
		controls.AddComponent<TakeScreenShot>();

		AddMusic();
	}

	private static void BuildGame()
	{
		// Created with an empty TestMessage list, which tests fill to push messages into the game.
		Add<GlobalState>( "GlobalState" ).TestMessage = new List<Message>();

		StateManager states = Add<StateManager>( "StateManager" );
		// Each backdrop group holds one sprite with its own name, so the backdrop name printed by
		// the host tells which group was used.
		states.IntroBackdrop = Blank<Sprite>( "throne room" );
		states.WeekStartBackdrops = new Sprite[] { Blank<Sprite>( "morning court" ) };
		states.TestRabbitBackdrops = new Sprite[] { Blank<Sprite>( "testing grounds" ) };
		states.EventBackdrops = new Sprite[] { Blank<Sprite>( "the rabbitdom" ) };
		states.TestResultsBackdrops = new Sprite[] { Blank<Sprite>( "report hall" ) };
		states.WeekEndBackdrops = new Sprite[] { Blank<Sprite>( "sunset" ) };
		states.MiscBackdrops = new Sprite[] { Blank<Sprite>( "night" ) };
		Backdrop = Add<SpriteRenderer>( "Backdrop" );
		states.BackdropTarget = Backdrop;

		TextBox = Add<TextBox>( "TextBox" );
		// The box is created hidden. Its text children are parented to it, so they hide and show
		// with it while their own activeSelf flags stay true.
		TextBox.textBox = new GameObject( "Box" );
		TextBox.textBox.SetActive( false );
		TextBox.displayText = Add<Text>( "Message", TextBox.textBox );
		TextBox.moreText = Add<Text>( "More", TextBox.textBox ).gameObject;
		TextBox.displayNameText = Add<Text>( "Speaker", TextBox.textBox );
		TextBox.displayName = TextBox.displayNameText.gameObject;
		// Three portrait slots, all children of the box.
		TextBox.PortraitTarget = new Image[ 3 ];
		for ( int i = 0; i < 3; i++ )
		{
			TextBox.PortraitTarget[ i ] = Add<Image>( "Portrait " + i, TextBox.textBox );
		}

		CrownTrack = Add<CrownTrack>( "CrownTrack" );
		// The track starts hidden. With a maximum of 15, the intro test expects the slider value 5
		// when ten weeks remain.
		CrownTrack.trackObject = new GameObject( "Track" );
		CrownTrack.trackObject.SetActive( false );
		CrownTrack.track = Add<Slider>( "Slider", CrownTrack.trackObject );
		CrownTrack.track.maxValue = 15f;
		CrownTrack.handle = Add<Image>( "Handle", CrownTrack.trackObject );
		CrownTrack.textDisplay = Add<Text>( "Weeks", CrownTrack.trackObject );
		CrownTrack.startColor = new Color( 1f, 0.85f, 0.2f );
		CrownTrack.endColor = new Color( 0.8f, 0.1f, 0.1f );

		RabbitManager rabbits = Add<RabbitManager>( "RabbitManager" );
		// Sixteen first names and sixteen last names for fifteen rabbits; the tests expect all
		// fifteen given names and all fifteen family names to be distinct.
		rabbits.FirstNames = new List<string> { "Clover", "Hazel", "Thistle", "Juniper", "Bramble", "Marigold", "Pip", "Sorrel", "Fennel", "Tansy", "Burdock", "Primrose", "Nettle", "Willow", "Basil", "Sage" };
		rabbits.LastNames = new List<string> { "Longear", "Hopwell", "Burrowes", "Softpaw", "Meadowsweet", "Thumper", "Fernbank", "Dandelion", "Whiskerby", "Greenhill", "Tuftwood", "Barley", "Stonehop", "Brightnose", "Quickfoot", "Downfield" };
		rabbits.SelectionBack = Blank<Sprite>( "rabbit back" );
		rabbits.SelectionMid = Blank<Sprite>( "rabbit coat" );
		rabbits.SelectionFront = Blank<Sprite>( "rabbit clothes" );

		TestManager = Add<TestManager>( "TestManager" );
		TestManager.audioSource = TestManager.gameObject.AddComponent<AudioSource>();
		// The clips are read by position. The tests expect clip 0 when a test is begun with too
		// few rabbits and clip 2 when it starts.
		TestManager.audioClips = new AudioClip[] { Blank<AudioClip>( "buzz" ), Blank<AudioClip>( "low note" ), Blank<AudioClip>( "chime" ), Blank<AudioClip>( "fanfare" ) };
		GameObject panel = new GameObject( "Panel" );
		// The panel starts hidden; every image, count text, button and selector below is its
		// child.
		panel.SetActive( false );
		TestManager.RabbitTestPanel = panel;
		TestManager.RabbitImages = new Image[ 45 ];
		for ( int i = 0; i < 45; i++ )
		{
			TestManager.RabbitImages[ i ] = Add<Image>( "Rabbit image " + i, panel );
		}
		TestManager.RabbitCount = Add<Text>( "Count", panel );
		Buttons = new Dictionary<string, TestButton>();
		TestManager.TestButtons = new GameObject[ TestNames.Length ];
		foreach ( string name in TestNames )
		{
			TestButton button = Add<TestButton>( name, panel );
			// The label is the name in title case, e.g. "GROWTH" becomes "Growth", and "> Growth
			// <" when hovered.
			string label = name.Substring( 0, 1 ) + name.Substring( 1 ).ToLowerInvariant();
			button.uiText = button.gameObject.AddComponent<Text>();
			button.fontSizeHover = 28;
			button.fontSizeNotHover = 24;
			button.textHover = "> " + label + " <";
			button.textNotHover = label;
			// Buttons.Count is read before the entry is added, so it gives slot 0 to 4 in
			// TestNames order.
			TestManager.TestButtons[ Buttons.Count ] = button.gameObject;
			Buttons[ name ] = button;
		}
		// A plain Text with no TestButton, so the host labels it by its object name.
		ChooseHeirButton = Add<Text>( "Choose Heir", panel ).gameObject;
		TestManager.NoHeirButton = Add<Text>( "No Heir", panel ).gameObject;
		// No Heir starts hidden, while Choose Heir starts shown.
		TestManager.NoHeirButton.SetActive( false );

		RabbitName = Add<Text>( "Rabbit name", panel );
		// Each selector gets its ID, the shared name label it writes on hover, and its own border.
		Selectors = new RabbitSelector[ 15 ];
		for ( int i = 0; i < 15; i++ )
		{
			Selectors[ i ] = Add<RabbitSelector>( "Rabbit " + i, panel );
			Selectors[ i ].ID = i;
			Selectors[ i ].NameTarget = RabbitName;
			Selectors[ i ].Border = Add<Image>( "Border " + i, panel );
			// The Color constructor sets alpha to 1, so the initializer sets it to 0 afterwards.
			// An alpha of 0 is read as unselected by the host and the tests.
			Selectors[ i ].Border.color = new Color( 1f, 1f, 1f ) { a = 0f };
		}

		// This scene has no ChangeSceneOnAnyKey, so a key here goes to the game's scripts instead
		// of loading a scene.
		GameObject controls = new GameObject( "Controls" );
		controls.AddComponent<CaptureEscapes>();
		controls.AddComponent<TakeScreenShot>();

		AddMusic();
	}

	private static void BuildCredits()
	{
		CreditsText = Add<Text>( "Credits" );
		CreditsText.text = "The heir of the rabbitdom\n\nThank you for playing!";
		CreditsRise = CreditsText.gameObject.AddComponent<RiseText>();
		// The credits test expects the text to stop within one frame's step of yEnd, that is
		// between 8 and 8 + 2/30.
		CreditsRise.yEnd = 8f;
		CreditsRise.speed = 2f;

		GameObject controls = new GameObject( "Controls" );
		// A key in the credits goes back to the title.
		controls.AddComponent<ChangeSceneOnAnyKey>().sceneTarget = "Title";
		controls.AddComponent<CaptureEscapes>();
	}

	// Each scene has its own player; the first one lives on and the later ones destroy themselves.
	private static void AddMusic()
	{
		// Overwritten on each build, so after a scene change it refers to the new scene's player.
		// The music test expects that player to compare equal to null once it has destroyed
		// itself.
		Music = Add<AudioSource>( "Music" ).gameObject.AddComponent<MusicPlayer>();
	}

	/// <summary>
	/// The attached component takes the object's name. Parenting only links the transforms, which
	/// the engine uses for activity.
	/// </summary>
	private static T Add<T>( string name, GameObject parent = null ) where T : Component, new()
	{
		GameObject g = new GameObject( name );
		if ( parent != null )
		{
			g.transform.parent = parent.transform;
		}
		return g.AddComponent<T>();
	}

	private static T Blank<T>( string name ) where T : Object, new()
	{
		return new T { name = name };
	}
}
