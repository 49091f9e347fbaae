using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-wide hub reached through Get(); the other managers register themselves into its fields
/// from their own Start.
/// </summary>
public class GlobalState : MonoBehaviour 
{
	// Inspector fields
	public TextBox textBox;
	public CrownTrack crownTrack;
	public RabbitManager rabbitManager;
	public TestManager testManager;
	public StateManager stateManager;

	// Static Accessors
	private static GlobalState _instance;

	// Accessible variables
	public bool isGamePaused;
	/// <summary>
	/// Week text reads 16 minus this, so keep it within 1..15; 15 remaining gives week one.
	/// </summary>
	public int WeeksRemaining = 10;

	// Resources
	public int ResourceFood = 20;
	public int ResourceHappiness = 20;
	public int ResourceArmy = 20;
	public int ResourceWater = 20;
	public int ResourceStone = 20;
	public int ResourceComfort = 20;

	// Test holding variables
	public GameState state;
	public List<Message> TestMessage;

	// The selected heir's index in the Rabbits list
	public int selectedHeir = -1;

	// On registration, replace instance
	public void Awake()
	{
		// The last GlobalState to wake wins, and Get returns null before any Awake.
		_instance = this;
	}

	// Static accessor
	public static GlobalState Get()
	{
		return _instance;
	}

	// Use this for initialization. Not being used right now.
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Check for a message.
		if ( this.TestMessage.Count > 0 )
		{
			// Display message. If it's done, clear.
			if ( GlobalState.DisplayMessage( this.TestMessage, this ) )
			{
				// Cleared only on a true result; with no text box the result is false, so the
				// message is retried every frame.
				this.TestMessage.Clear();
			}
		}
	}

	public static void ResetGameVariables()
	{
		GameObject g = _instance.gameObject;
		// Clearing first makes Get return null at once, before the deferred Destroy takes effect.
		_instance = null;
		Destroy( g );
	}

	public static bool DisplayMessage( List<Message> Messages, MonoBehaviour notify = null )
	{
		if ( _instance.textBox == null )
		{
			return false;
		}
		
		// Give Dialogue to text box.
		return _instance.textBox.DisplayMessage( Messages, notify, true );

	}

	public void MessageComplete()
	{
		Debug.Log( "We got it!" );
		// Jumps straight to the last week; the track then targets 15 - 1 = 14.
		WeeksRemaining = 1;
		crownTrack.ChangeWeek();
	}

	// Sets our state
	public static void SetState( GameState s )
	{
		_instance.state = s;
	}

	public static int DecreaseWeek()
	{
		_instance.WeeksRemaining--;
		_instance.crownTrack.ChangeWeek();
		return _instance.WeeksRemaining;
	}
	

	public static string NumberToWords(int num)
	{
		if ( num < 0 || num > 15 )
		{
			// Shouldn't be passing numbers in that high.
			return "!ERROR";
		}
		
		// Weird, but I need zero in the table.
		string[] numbers = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen" };
		// The index equals the value, which is why the table starts at zero.
		return numbers[num];
	}
}
