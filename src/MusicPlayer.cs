/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate on Awake.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	private static MusicPlayer _instance;
	private AudioSource source;

	private void Awake()
	{
		if ( _instance == null )
		{
			_instance = this;
			DontDestroyOnLoad( this.gameObject );
		}
		else
		{
			Destroy( this.gameObject );
		}
	}
}
