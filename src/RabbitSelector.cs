/*
 * A UI slot bound to one rabbit by ID. Clicks go to the test manager, hovering shows the rabbit's
 * full name, and the border's alpha marks the slot as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class RabbitSelector : MonoBehaviour 
{
	// Inspector fields
	public Image Border;
	public Text NameTarget;

	/// <summary>
	/// Index into the rabbit manager's Rabbits list, read directly by Hover.
	/// </summary>
	public int ID = -1;

	// Function that updates test manager
	public void Click()
	{
		GlobalState.Get().testManager.ProcessClick( this );
	}

	// Function that updates name.
	public void Hover()
	{
		Rabbit r = GlobalState.Get().rabbitManager.Rabbits[ this.ID ];
		this.NameTarget.text = r.GivenName + " " + r.FamilyName;
	}

	public void Select()
	{
		Color c = this.Border.color;
		c.a = 1f;
		this.Border.color = c;
	}

	public void Deselect()
	{
		Color c = this.Border.color;
		c.a = 0f;
		this.Border.color = c;
	}

	public void Update()
	{
		// An alpha of 1 is the selected marker, and it is cleared once the test manager reports
		// nothing being tested.
		if ( this.Border.color.a == 1f && GlobalState.Get().testManager.TestingAmount == 0 )
		{
			this.Deselect();
		}
	}
}
