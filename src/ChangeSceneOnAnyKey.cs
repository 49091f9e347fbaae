using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneOnAnyKey : MonoBehaviour
{
	public string sceneTarget;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.anyKeyDown == true)
		{
			// Escape is skipped so the key CaptureEscapes quits on never also loads the target
			// scene.
			if (Input.GetKey(KeyCode.Escape))
			{
				return;
			}
			SceneManager.LoadScene(sceneTarget);
		}
	}
}
