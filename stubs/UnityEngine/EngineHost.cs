// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run outside Unity.
// The host-facing part: one static world whose frames, keys and scenes the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static string pendingScene;

		public static readonly List<AudioClip> SoundsPlayed = new List<AudioClip>();

		public static string CurrentScene { get; private set; }

		public static bool QuitRequested { get; internal set; }

		// The builder creates the scene's objects and sets their fields, as the inspector would.
		public static void RegisterScene( string name, Action build )
		{
			scenes[ name ] = build;
		}

		public static void LoadFirstScene( string name )
		{
			RequestScene( name );
			LoadPendingScene();
		}

		/// <summary>
		/// Awake and OnEnable for new components, Start for unstarted ones, then Update; then the
		/// frame's Destroys and scene load. The keys are down for this frame only.
		/// </summary>
		public static void RunFrame( float deltaTime, params KeyCode[] keys )
		{
			Time.deltaTime = deltaTime;
			Input.pressed = new HashSet<KeyCode>( keys );
			foreach ( MonoBehaviour b in Shown() )
			{
				if ( !b.awoken )
				{
					b.awoken = true;
					Call( b, "Awake" );
					if ( b.enabled )
					{
						Call( b, "OnEnable" );
					}
				}
			}
			foreach ( MonoBehaviour b in Shown() )
			{
				if ( b.awoken && b.enabled && !b.started )
				{
					b.started = true;
					Call( b, "Start" );
				}
			}
			foreach ( MonoBehaviour b in Shown() )
			{
				if ( b.started && b.enabled && b.gameObject.activeInHierarchy )
				{
					Call( b, "Update" );
				}
			}
			Input.pressed.Clear();
			foreach ( Object o in destroyQueue.ToArray() )
			{
				Remove( o );
			}
			destroyQueue.Clear();
			if ( pendingScene != null )
			{
				LoadPendingScene();
			}
		}

		public static void Reset()
		{
			foreach ( GameObject g in objects.ToArray() )
			{
				Remove( g );
			}
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			CurrentScene = null;
			QuitRequested = false;
			SoundsPlayed.Clear();
			Input.pressed.Clear();
		}

		internal static void RequestScene( string name )
		{
			if ( !scenes.ContainsKey( name ) )
			{
				Debug.LogError( "Scene '" + name + "' is not registered." );
				return;
			}
			pendingScene = name;
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static void Call( Behaviour b, string methodName )
		{
			MethodInfo m = b.GetType().GetMethod( methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null );
			try
			{
				m?.Invoke( b, BindingFlags.DoNotWrapExceptions, null, null, null );
			}
			catch ( Exception e )
			{
				Debug.LogError( e );
			}
		}

		private static List<MonoBehaviour> Shown()
		{
			return objects.Where( g => g.activeInHierarchy ).SelectMany( g => g.components ).OfType<MonoBehaviour>().ToList();
		}

		private static void LoadPendingScene()
		{
			foreach ( GameObject g in objects.ToArray() )
			{
				if ( !g.keep )
				{
					Remove( g );
				}
			}
			CurrentScene = pendingScene;
			pendingScene = null;
			scenes[ CurrentScene ]();
		}

		private static void Remove( Object o )
		{
			o.destroyed = true;
			GameObject g = o as GameObject;
			if ( g is null )
			{
				Component c = (Component)o;
				c.gameObject.components.Remove( c );
				return;
			}
			foreach ( Component c in g.components )
			{
				c.destroyed = true;
			}
			objects.Remove( g );
		}
	}
}
