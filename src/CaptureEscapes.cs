using UnityEngine;

public class CaptureEscapes : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Quit has no effect inside the Unity editor, only in a built player.
			Application.Quit();
		}
	}
}
