// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run outside Unity.
// Values, assets, time, input, the application and the log. There is no renderer and no sound
// device.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Return, Escape, Home
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up
		{
			get { return new Vector3( 0f, 1f, 0f ); }
		}

		public static Vector3 operator +( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		}

		public static Vector3 operator *( Vector3 a, float d )
		{
			return new Vector3( a.x * d, a.y * d, a.z * d );
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color Lerp( Color a, Color b, float t )
		{
			return new Color( Mathf.Lerp( a.r, b.r, t ), Mathf.Lerp( a.g, b.g, t ), Mathf.Lerp( a.b, b.b, t ) ) { a = Mathf.Lerp( a.a, b.a, t ) };
		}
	}

	public static class Mathf
	{
		public static float Lerp( float a, float b, float t )
		{
			t = t < 0f ? 0f : ( t > 1f ? 1f : t );
			return a + ( b - a ) * t;
		}

		public static int Min( int a, int b )
		{
			return a < b ? a : b;
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static float value
		{
			get { return (float)generator.NextDouble(); }
		}

		public static void InitState( int seed )
		{
			generator = new System.Random( seed );
		}

		// The top is excluded.
		public static int Range( int min, int max )
		{
			return generator.Next( min, max );
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Component
	{
		// No sound device: the clip is kept for the host to show.
		public void PlayOneShot( AudioClip clip )
		{
			EngineHost.SoundsPlayed.Add( clip );
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool anyKeyDown
		{
			get { return pressed.Count > 0; }
		}

		public static bool GetKey( KeyCode key )
		{
			return pressed.Contains( key );
		}

		public static bool GetKeyDown( KeyCode key )
		{
			return pressed.Contains( key );
		}
	}

	public static class Application
	{
		// A 1x1 transparent PNG.
		private static readonly byte[] BlankImage = {
			0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52, 0x00,
			0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4, 0x89, 0x00,
			0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00, 0x00, 0x05, 0x00,
			0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 };

		// Marks the world as quitting; the host ends its loop.
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		// No renderer: the shot is a blank placeholder image in the working folder.
		public static void CaptureScreenshot( string filename, int superSize )
		{
			File.WriteAllBytes( filename, BlankImage );
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			System.Console.WriteLine( message );
		}

		public static void LogError( object message )
		{
			System.Console.Error.WriteLine( message );
		}
	}
}
