/*
 * Holds one dialogue line with its speaker and optional per-layer sprites and colors.
 */
using UnityEngine;

// [System.Serializable] used so can be displayed in inspector panel
[System.Serializable]
public class Message
{
    public string Msg;
    public string Speaker;
    public Sprite[] SpeakerImage;
	public Color[] SpriteColor;

    // Constructor Function
    public Message(string msg, string speaker, Sprite[] image, Color[] color)
    {
        this.Msg = msg;
        this.Speaker = speaker;

        if (image == null)
        {
            this.SpeakerImage = null;
        }
        else
        {
            // Array.Clone makes a shallow copy, so later changes to the caller's array do not
            // alter this message. A null array stays null.
            this.SpeakerImage = image.Clone() as Sprite[];
        }

		if (color == null)
		{
			this.SpriteColor = null;
		}
		else
		{
			this.SpriteColor = color.Clone() as Color[];
		}
    }
}
