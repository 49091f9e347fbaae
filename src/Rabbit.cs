/*
 * Holds one rabbit's stats, names, heir flag and three-layer sprites. GenerateRabbit starts from
 * five stats of 20 and spends random increments of 10, never raising a stat past 100.
 */
using UnityEngine;

[System.Serializable]
public class Rabbit
{
	public bool isAlive = true;

	// Stats
	public int[] Stats;

	// Name
	public string GivenName = "Rabbit";
	public string FamilyName = "McRabbiton";

	// Heir
	public bool isHeir = false;

	// Stat-particular variables
	public int PerformingWhichTest;
	public int StatTrait;

	// Sprites
	public Sprite[] TalkingSprite;
	public Sprite[] SelectionSprite;
	public Color[] SpriteColor;

	public Rabbit()
	{
		if ( Stats == null )
		{
			Stats = new int[] { 20, 20, 20, 20, 20 };
		}
		SelectionSprite = new Sprite[ 3 ];
		TalkingSprite = new Sprite[ 3 ];
		SpriteColor = new Color[ 3 ];
	}

	public static Rabbit GenerateRabbit( int points = 0 )
	{
		// Strange things will happen if we adjust the value to something other
		// than a multiple of ten. Could be interesting though!
		Rabbit r = new Rabbit();

		// Each point buys two increments. For example, GenerateRabbit(7) makes 14, raising the
		// stat total from 100 to 240. With no points, 14 to 27 increments are drawn, because
		// integer Random.Range excludes its maximum.
		int r_points = points * 2;
		if ( points == 0 )
		{
			r_points = UnityEngine.Random.Range( 14, 28 );
		}

		for ( int i = 0; i < r_points; ++i )
		{
			switch ( UnityEngine.Random.Range( 0, 5 ) )
			{
			case 0:
				// A stat already at 100 is skipped and the iteration is retried, so every
				// increment lands somewhere. Stats start at 20 and move in steps of 10, so they
				// reach exactly 100.
				if ( r.Stats[ 1 ] == 100 ) { i--; break; }
				r.Stats[ 1 ] += 10;
				break;
			case 1:
				if ( r.Stats[ 2 ] == 100 ) { i--; break; }
				r.Stats[ 2 ] += 10;
				break;
			case 2:
				if ( r.Stats[ 3 ] == 100 ) { i--; break; }
				r.Stats[ 3 ] += 10;
				break;
			case 3:
				if ( r.Stats[ 4 ] == 100 ) { i--; break; }
				r.Stats[ 4 ] += 10;
				break;
			case 4:
				if ( r.Stats[ 0 ] == 100 ) { i--; break; }
				r.Stats[ 0 ] += 10;
				break;
			}
		}

		return r;
	}

}
