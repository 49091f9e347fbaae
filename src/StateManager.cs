/*
 * Runs the game as a sequence of phases stored in GlobalState.state, with a private sub-step
 * counter tracking progress inside the current phase. Pass-through phases move on within one
 * frame. Message phases set a backdrop, queue dialogue through GlobalState.DisplayMessage with
 * this manager as the one notified, and then wait on an odd sub-step. MessageComplete moves that
 * odd value to the next even one, and Update then uses it to show more text, open or close the
 * test panel, or change phase. ChooseHeir jumps to the ending, and the ending's last message loads
 * the Credits scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StateManager : MonoBehaviour
{
	public Sprite IntroBackdrop;
	public Sprite[] WeekStartBackdrops;
	public Sprite[] TestRabbitBackdrops;
	public Sprite[] EventBackdrops;
	public Sprite[] TestResultsBackdrops;
	public Sprite[] WeekEndBackdrops;
	public Sprite[] MiscBackdrops;
	public SpriteRenderer BackdropTarget;

	/// <summary>
	/// Even values are points where Update acts, and odd values mean it is waiting for
	/// MessageComplete. Every phase change resets the counter to 0 so the next phase starts at its
	/// first step.
	/// </summary>
	private int internalState;

	// Use this for initialization
	private void Start ()
	{
		GlobalState.Get().stateManager = this;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// This is kind of gross, but it'll handle it.
		switch ( GlobalState.Get().state )
		{
		// Pass-through phases like this one do no work and hand off immediately.
		case GameState.NO_STATE:
			this.internalState = 0;
			GlobalState.SetState( GameState.SETUP );
			break;

		case GameState.SETUP:
			this.internalState = 0;
			GlobalState.SetState( GameState.INTRO );
			break;
		
		case GameState.INTRO:
			// The dialogue is queued once. Moving to 1 stops it from being queued again on the
			// next frame.
			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.IntroBackdrop;
				List<Message> l = new List<Message>();
				l.Add( new Message( "Your Majesty! The Crown!", "Advisor Bobbits", null, null) );
				l.Add( new Message( "What about the Crown?", "Beatrix Silktail (You)", null, null) );
				l.Add( new Message( "It's turning red! Legend says that after fifteen weeks, the crown will wither away and you with it!", "Advisor Bobbits",null, null) );
				l.Add( new Message( "This is grave news. If the crown crumbles, my mother told me when I became queen, we will become mere animals, like we were many ages ago.", "Beatrix Silktail",null, null) );
				l.Add( new Message( "If only you had any children to pass the kingdom onto.", "Advisor Bobbits", null, null) );
				l.Add( new Message( "Perhaps you didn't notice that I was running a kingdom at the time. I shall have to select an heir.", "Beatrix Silktail", null, null ) );
				l.Add( new Message( "Of course your majesty. Shall I round up elligible rabbits?", "Advisor Bobbits", null, null) );
				l.Add( new Message( "Yes. Have every family send their best rabbit. I shall test them.", "Beatrix Silktail", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}
			// ChangeWeek puts the crown track at its starting position before the first week
			// begins.
			if ( this.internalState == 2 )
			{
				GlobalState.Get().crownTrack.ChangeWeek();
				this.internalState = 0;
				GlobalState.SetState(GameState.WEEK_START);
			}
			break;

		case GameState.WEEK_START:
			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.WeekStartBackdrops );
				List<Message> l = new List<Message>();
				int weeksRemaining = GlobalState.Get().WeeksRemaining;
				// The week number counts up as weeks remaining count down: 15 remaining reads week
				// one and 10 remaining reads week six. The single-week case has its own singular
				// wording.
				if ( weeksRemaining == 1 )
				{
					l.Add( new Message( "It's the start of week " + GlobalState.NumberToWords( 16 - weeksRemaining ) + ". You have only one week to find an heir for the rabbitdom.", string.Empty, null, null) );
				}
				else
				{
					l.Add( new Message( "It's the start of week " + GlobalState.NumberToWords( 16 - weeksRemaining ) + ". You have " + GlobalState.NumberToWords( weeksRemaining ) + " weeks to find an heir for the rabbitdom.", string.Empty, null, null) );
				}
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}

			if ( this.internalState == 2 )
			{
				this.internalState = 0;
				GlobalState.SetState( GameState.ADVISORS );
			}
			break;
		
		// Both advisor phases pass straight through, reaching TEST two frames later.
		case GameState.ADVISORS:
			this.internalState = 0;
			GlobalState.SetState( GameState.ADVISORS_FINISH );
			break;
		
		case GameState.ADVISORS_FINISH:
			this.internalState = 0;
			GlobalState.SetState( GameState.TEST );
			break;
		
		case GameState.TEST:
			// Opens the rabbit-picking panel, prompts for four rabbits or an heir, and then waits
			// at 1.
			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.TestRabbitBackdrops );
				GlobalState.Get().testManager.ShowTestPanel();
				List<Message> l = new List<Message>();
				l.Add( new Message( "Which four rabbits would you like to test, Your Majesty? " + "Please tell me if you have decided upon an heir!", "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}

			// After the prompt the test manager is told testing is under way. The phase then waits
			// at 3 until a MessageComplete call at that step closes the panel and sets 4.
			if ( this.internalState == 2 )
			{
				GlobalState.Get().testManager.IsTesting = true;
				this.internalState = 3;
			}

			if ( this.internalState == 4 )
			{
				this.internalState = 0;
				GlobalState.SetState( GameState.TEST_FINISH );
			}
			break;
		
		case GameState.TEST_FINISH:
			this.internalState = 0;
			GlobalState.SetState( GameState.EVENT );
			break;
		
		case GameState.EVENT:
			// One fixed narration about the week passing, acknowledged before moving on.
			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.EventBackdrops );
				List<Message> l = new List<Message>();
				l.Add( new Message( "The week passes quickly, too quick for your tastes. Still, you are the queen and the queen must still rule, even though the fickle crown will strip it from you.", string.Empty, null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}

			if ( this.internalState == 2 )
			{
				this.internalState = 0;
				GlobalState.SetState( GameState.EVENT_FINISH );
			}
			break;
		
		case GameState.EVENT_FINISH:
			this.internalState = 0;
			GlobalState.SetState( GameState.ADVISOR_RESULTS );
			break;
		
		case GameState.ADVISOR_RESULTS:
			this.internalState = 0;
			GlobalState.SetState( GameState.TEST_RESULTS );
			break;
		
		// Reports tested slots 0 to 3 in order. Each even step fetches and shows one result and
		// then waits on the next odd step, so every result needs its own acknowledgement. Step 10
		// follows the fourth one.
		case GameState.TEST_RESULTS:

			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.TestResultsBackdrops );
				List<Message> l = new List<Message>();
				l.Add( new Message( "Your rabbits have returned from their test. Let's see how well they fared.", "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}

			if ( this.internalState == 2 )
			{
				List<Message> l = new List<Message>();
				string result = GlobalState.Get().testManager.TestRabbit( 0 );
				l.Add( new Message( result, "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 3;
			}

			if ( this.internalState == 4 )
			{
				List<Message> l = new List<Message>();
				string result = GlobalState.Get().testManager.TestRabbit( 1 );
				l.Add( new Message( result, "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 5;
			}

			if ( this.internalState == 6 )
			{
				List<Message> l = new List<Message>();
				string result = GlobalState.Get().testManager.TestRabbit( 2 );
				l.Add( new Message( result, "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 7;
			}

			if ( this.internalState == 8 )
			{
				List<Message> l = new List<Message>();
				string result = GlobalState.Get().testManager.TestRabbit( 3 );
				l.Add( new Message( result, "Advisor Bobbits", null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 9;
			}

			if ( this.internalState == 10 )
			{
				this.internalState = 0;
				GlobalState.SetState( GameState.WEEK_END );
			}

			break;
		
		case GameState.WEEK_END:

			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.WeekEndBackdrops );
				List<Message> l = new List<Message>();
				// Reads the count before DecreaseWeek, so 10 remaining reads end of week six, the
				// same week its start message named.
				l.Add( new Message( "End of week " + GlobalState.NumberToWords( 16 - GlobalState.Get().WeeksRemaining ) + ".", string.Empty, null, null) );
				GlobalState.DisplayMessage( l, this );
				this.internalState = 1;
			}

			if ( this.internalState == 2 )
			{
				// DecreaseWeek lowers the count, updates the crown track and returns the new
				// count. Dropping from 1 to 0 triggers the final plea instead of another week.
				if ( GlobalState.DecreaseWeek() < 1 )
				{
					this.BackdropTarget.sprite = this.GetBackdrop( this.MiscBackdrops );
					List<Message> l = new List<Message>();
					l.Add( new Message( "My dear lady Silktail. The crown is red as blood and I fear that this night will be your last. We will all dearly miss your kindness.", "Advisor Bobbits", null, null) );
					l.Add( new Message( "You have not yet named an heir. I implore you to do so now. If you do not pass the crown on, it will crumble, and our rabbitdom with it.", "Advisor Bobbits", null, null) );
					l.Add( new Message( "Take as much time as you must, but we need to know who will lead us in the coming years. Give us an heir.", "Advisor Bobbits", null, null) );
					GlobalState.DisplayMessage( l, this );
					this.internalState = 3;
				}
				else
				{
					this.internalState = 0;
					GlobalState.SetState( GameState.WEEK_START );
				}
			}

			// After the plea the panel opens in its no-test form. Step 5 has no handler in either
			// method, so the game stays in WEEK_END until ChooseHeir changes the phase.
			if ( this.internalState == 4 )
			{
				GlobalState.Get().testManager.ShowTestPanelNoTests();
				this.internalState = 5;
			}

			break;
		
		case GameState.END_GAME:

			if ( this.internalState == 0 )
			{
				this.BackdropTarget.sprite = this.GetBackdrop( this.MiscBackdrops );
				List<Message> l = new List<Message>();
			
				int index = GlobalState.Get().selectedHeir;
				// -1 is selectedHeir's initial value, meaning no heir was named.
				if ( index == -1 )
				{
					l.Add( new Message( "But Queen Beatrix did not name an heir, and she and the crown crumbled before Advisor Bobbits' very eyes. Many tears were shed that night.", string.Empty, null, null) );
					l.Add( new Message( "For a little while, things seemed like they were going to be ok. Without their leader, the rabbits were still quite capable.", string.Empty, null, null) );
					l.Add( new Message( "As generations passed, though, the rabbits became less and less interested in having a kingdom, and more interested in just being rabbits.", string.Empty, null, null) );
					l.Add( new Message( "Then one day, they decided to stop speaking the high tongue and, as prophesised, they became wild rabbits once again. Mere animals.", string.Empty, null, null) );
					l.Add( new Message( "And yet, they still retained some bit of their former lives. You can still see rabbits with waistcoats and hats scampering around in the underbrush.", string.Empty, null, null) );
					l.Add( new Message( "In a way, they lived happily ever after. The End.", string.Empty, null, null) );
					GlobalState.DisplayMessage( l, this );
					this.internalState = 2;
				}
				else
				{
					Rabbit r = GlobalState.Get().rabbitManager.Rabbits[ index ];
					l.Add( new Message( "And so, Queen Beatrix Silktail named " + r.GivenName + " " + r.FamilyName + " as the new ruler of the Rabbitdom. After passing the crown, sad as it is, the former queen expired.", string.Empty, null, null) );
					l.Add( new Message( "Many tears were shed that night, but the rabbits looked to " + r.GivenName + " for guidance in the years ahead. Let us find out how this rabbit fared.", string.Empty, null, null) );

					// The heir's five stats are summed to pick the ending. For example,
					// 80+70+70+70+70 = 360 passes the first threshold, 300 falls in the third
					// band, and 280 or less gets the last ending.
					int total = r.Stats[ 0 ] +
						r.Stats[ 1 ] +
						r.Stats[ 2 ] +
						r.Stats[ 3 ] +
						r.Stats[ 4 ];
					if ( total > 350 )
					{
						l.Add( new Message( r.GivenName + " " + r.FamilyName + " led the rabbitdom for a very long time, ultimately prospering. The rabbits dedication to others passed on through the " + r.FamilyName + "line and into the next great dynasty. Surely their reign rivaled the Silktails.", string.Empty, null, null) );
					}
					else if ( total > 320 )
					{
						l.Add( new Message( r.GivenName + " " + r.FamilyName + " managed to get some support, but questionable decrees led the rabbits to long for the days when a Silktail was on the throne. Even still, the " + r.FamilyName + " name led the rabbitdom for generations.", string.Empty, null, null) );
					}
					else if ( total > 280 )
					{
						l.Add( new Message( r.GivenName + " " + r.FamilyName + "'s rule stared out rather rough, and did not much improve from there. Unrest began to build in the rabbitdom, and when it came time to pass the crown, the rabbits would not allow another " + r.FamilyName + " on the throne.", string.Empty, null, null) );
					}
					else
					{
						l.Add( new Message( r.GivenName + " " + r.FamilyName + "'s reign began with very questionable practices that eventually endangered the lives of the rabbitdom. Sensing the imbalance of power, the neighboring hares ousted " + r.GivenName + " and conquered the rabbitdom.", string.Empty, null, null) );
					}

					l.Add( new Message( "But that, as they say, is history. The End.", string.Empty, null, null) );

					GlobalState.DisplayMessage( l, this );
					// Both endings wait at 2 rather than 1, because MessageComplete treats 2 in
					// this phase as the signal to load the Credits scene.
					this.internalState = 2;
				}

			}

			break;
		}
	}

	/// <summary>
	/// Only advances internalState and leaves the real work to the next Update. Phases that never
	/// queue messages ignore the call.
	/// </summary>
	public void MessageComplete()
	{
		switch ( GlobalState.Get().state )
		{
		case GameState.NO_STATE:
			break;
		
		case GameState.SETUP:
			break;
		
		case GameState.INTRO:
			this.internalState = 2;
			break;
		
		case GameState.WEEK_START:
			this.internalState = 2;
			break;
		
		case GameState.ADVISORS:
			break;
		
		case GameState.ADVISORS_FINISH:
			break;
		
		case GameState.TEST:
			// These checks run in sequence without else, but each one tests an odd value and sets
			// an even one, so a single call advances only one step.
			if ( this.internalState == 1 )
			{
				this.internalState = 2;
			}
			// A completion that arrives while testing is under way closes the selection panel
			// before the phase moves on.
			if ( this.internalState == 3 )
			{
				GlobalState.Get().testManager.CloseTestPanel();
				this.internalState = 4;
			}
			break;
		
		case GameState.TEST_FINISH:
			break;
		
		case GameState.EVENT:
			this.internalState = 2;
			break;
		
		case GameState.EVENT_FINISH:
			break;		
		case GameState.ADVISOR_RESULTS:
			break;
		
		case GameState.TEST_RESULTS:
			if ( this.internalState == 1 )
			{
				this.internalState = 2;
			}

			if ( this.internalState == 3 )
			{
				this.internalState = 4;
			}

			if ( this.internalState == 5 )
			{
				this.internalState = 6;
			}

			if ( this.internalState == 7 )
			{
				this.internalState = 8;
			}

			if ( this.internalState == 9 )
			{
				this.internalState = 10;
			}

			break;
		
		case GameState.WEEK_END:
			if ( this.internalState == 1 )
			{
				this.internalState = 2;
			}
			if ( this.internalState == 3 )
			{
				this.internalState = 4;
			}
			break;
		
		case GameState.END_GAME:
			if ( this.internalState == 2 )
			{
				// Load Credits
				SceneManager.LoadScene( "Credits" );
			}
			break;
		}
	}

	/// <summary>
	/// Stores the heir as an index into the rabbit manager's Rabbits list and jumps to END_GAME
	/// from any phase. Resetting internalState to 0 makes END_GAME queue its ending on the next
	/// frame. Writing g.state directly has the same effect as SetState.
	/// </summary>
	public void ChooseHeir( int r )
	{
		GlobalState g = GlobalState.Get();
		g.selectedHeir = r;
		this.internalState = 0;
		g.testManager.CloseTestPanel();
		g.state = GameState.END_GAME;
	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so the index runs from 0 to Length - 1 and
	/// the array needs at least one sprite.
	/// </summary>
	private Sprite GetBackdrop( Sprite[] backdrops )
	{
		return backdrops[ Random.Range( 0, backdrops.Length ) ];
	}
}
