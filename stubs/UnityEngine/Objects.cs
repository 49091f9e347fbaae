// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run outside Unity.
// Objects, components and the messages sent to them; EngineHost runs their frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public class Object
	{
		public string name;

		internal bool destroyed;

		// Takes effect at the end of the frame, as in Unity.
		public static void Destroy( Object obj )
		{
			EngineHost.destroyQueue.Add( obj );
		}

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject g = target as GameObject;
			if ( g is null )
			{
				g = ( (Component)target ).gameObject;
			}
			g.keep = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if ( aNull || bNull )
			{
				return aNull && bNull;
			}
			return ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		public override bool Equals( object other )
		{
			return ReferenceEquals( this, other );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			this.gameObject.SendMessage( methodName, options );
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken;
		internal bool started;
		private bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				bool wasEnabled = this.isEnabled;
				this.isEnabled = value;
				if ( value && !wasEnabled && this.awoken && this.gameObject.activeInHierarchy )
				{
					EngineHost.Call( this, "OnEnable" );
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// Parents carry only activity, as a hidden panel hides its buttons; positions stay world
	/// positions.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position;

		public Vector3 localPosition
		{
			get { return this.position; }
			set { this.position = value; }
		}
	}

	public class RectTransform : Transform
	{
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		private bool active = true;

		public GameObject( string name )
		{
			this.name = name;
			this.transform = new Transform { gameObject = this };
			EngineHost.objects.Add( this );
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return this.active; }
		}

		public bool activeInHierarchy
		{
			get { return this.active && ( this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy ); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = this.name;
			this.components.Add( c );
			return c;
		}

		// Showing an object runs OnEnable of the woken, enabled components that it shows, its
		// children's included.
		public void SetActive( bool value )
		{
			bool wasShown = this.activeInHierarchy;
			this.active = value;
			if ( wasShown || !this.activeInHierarchy )
			{
				return;
			}
			foreach ( GameObject g in EngineHost.objects.ToArray() )
			{
				if ( g.activeInHierarchy && g.IsWithin( this ) )
				{
					foreach ( Behaviour b in g.components.OfType<Behaviour>().ToArray() )
					{
						if ( b.awoken && b.enabled )
						{
							EngineHost.Call( b, "OnEnable" );
						}
					}
				}
			}
		}

		public void SendMessage( string methodName, SendMessageOptions options )
		{
			foreach ( MonoBehaviour b in this.components.OfType<MonoBehaviour>().ToArray() )
			{
				EngineHost.Call( b, methodName );
			}
		}

		private bool IsWithin( GameObject ancestor )
		{
			for ( Transform t = this.transform; t != null; t = t.parent )
			{
				if ( t.gameObject == ancestor )
				{
					return true;
				}
			}
			return false;
		}
	}
}
