/*
 * Swaps a UI Text's font size and string between hover and non-hover settings, and starts in the
 * non-hover look whenever enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestButton : MonoBehaviour {
	public Text uiText;
	public int fontSizeHover;
	public int fontSizeNotHover;
	public string textHover;
	public string textNotHover;
	
	public void Hover () {
		uiText.fontSize = fontSizeHover;
		uiText.text = textHover;
	}
	public void StopHover () {
		uiText.fontSize = fontSizeNotHover;
		uiText.text = textNotHover;
	}
	
	public void OnEnable () {
		StopHover ();
	}
}
