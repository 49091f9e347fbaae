// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run outside Unity.
// Scenes are built by the builders that the host registers with EngineHost.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene( string sceneName )
		{
			EngineHost.RequestScene( sceneName );
		}
	}
}
