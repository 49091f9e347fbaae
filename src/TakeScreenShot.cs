using UnityEngine;
using System;

public class TakeScreenShot : MonoBehaviour
{
	
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Home))
		{
			string fileName = "Screenshot_" + DateTime.Now.ToFileTime() + ".png";
			Debug.Log(fileName);
			// File-time names differ per tick, so shots don't overwrite; factor 1 keeps screen
			// resolution.
			Application.CaptureScreenshot(fileName, 1);
		}
	}
}
