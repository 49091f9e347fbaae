using UnityEngine;
using System.Collections.Generic;

public class RabbitManager : MonoBehaviour
{
	public Sprite SelectionBack;
	public Sprite SelectionMid;
	public Sprite SelectionFront;

	public List<string> FirstNames;
	public List<string> LastNames;

	public List<Rabbit> Rabbits;

	public int GenerateAmount = 15;
	public int MinPoints = 12;
	public int MaxPoints = 18;

	// Use this for initialization
	private void Start () 
	{
		// Register!
		GlobalState.Get().rabbitManager = this;

		// Generate rabbits!
		this.Rabbits = new List<Rabbit>();
		// Budgets cycle MinPoints..MaxPoints; minus 5 and doubled, 12..18 become 14..26
		// increments, totals 240..360.
		int currPt = this.MinPoints;
		for ( int i = 0; i < this.GenerateAmount; i++ )
		{
			Rabbit r = Rabbit.GenerateRabbit( currPt - 5 );
			int rn = Random.Range( 0, FirstNames.Count );
			r.GivenName = FirstNames[ rn ];
			// Removing used names keeps them unique; each list needs at least GenerateAmount
			// entries.
			FirstNames.RemoveAt( rn );

			rn = Random.Range( 0, LastNames.Count );
			r.FamilyName = LastNames[ rn ];
			LastNames.RemoveAt( rn );

			// Sprites
			r.SelectionSprite[ 0 ] = this.SelectionBack;
			// Layer 0 keeps a fixed tint; layers 1 and 2 get random colours.
			r.SpriteColor[ 0 ] = new Color( 0.8f, 0.52f, 0.3f );
			r.SpriteColor[ 1 ] = new Color( Random.value, Random.value, Random.value );
			r.SpriteColor[ 2 ] = new Color( Random.value, Random.value, Random.value );
			r.SelectionSprite[ 1 ] = this.SelectionMid;
			r.SelectionSprite[ 2 ] = this.SelectionFront;

			// Add
			this.Rabbits.Add( r );

			currPt++;
			if ( currPt > this.MaxPoints )
			{
				currPt = this.MinPoints;
			}
		}

		// Shuffle list.
		for ( int i = 0; i < this.GenerateAmount; i++ )
		{
			// Picking from i onward makes every order equally likely, so list position doesn't
			// reveal the point budget.
			int rn = Random.Range( i, this.Rabbits.Count );
			Rabbit r = this.Rabbits[ i ];
			this.Rabbits[ i ] = this.Rabbits[ rn ];
			this.Rabbits[ rn ] = r;
		}

	}

	// Update is called once per frame
	private void Update ()
	{

	}

	/// <summary>
	/// Applies the names.
	/// </summary>
	/// <returns>The modified string.</returns>
	/// <param name="s">The original string with # = given name and % = family name.</param>
	/// <param name="r">The Rabbit.</param>
	public static string ApplyNames( string s, Rabbit r )
	{
		// # is replaced first, so a % inside a given name is then turned into the family name.
		s = s.Replace( "#", r.GivenName );
		s = s.Replace( "%", r.FamilyName );
		return s;
	}
}
