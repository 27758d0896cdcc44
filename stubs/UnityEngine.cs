// Stand-in for the Unity engine: the members that the scripts call, and the calls by which the
// example plays the engine (Engine). It renders nothing and loads no scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// The engine's loop: the scene's objects, one frame at a time, and what it reports.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> Objects = new List<GameObject>( );
		public static List<string> Reports = new List<string>( );
		static HashSet<KeyCode> keys = new HashSet<KeyCode>( );

		public static void Report( string what )
		{
			Reports.Add( what );
		}

		/// <summary>
		/// A new launch: no objects, no saved settings, time at 0.
		/// </summary>
		public static void Reset( )
		{
			Objects.Clear( );
			Reports.Clear( );
			PlayerPrefs.prefs.Clear( );
			Time.time = 0;
			Time.timeScale = 1;
		}

		public static void Press( KeyCode key )
		{
			keys.Add( key );
		}

		public static void Tap( GameObject go )
		{
			Button button = go.GetComponent<Button>( );
			Toggle toggle = go.GetComponent<Toggle>( );
			if( !go.activeInHierarchy )
				return;
			if( button != null && button.enabled )
				button.onClick.Invoke( );
			if( toggle != null )
				toggle.isOn = !toggle.isOn;
		}

		/// <summary>
		/// Pending Starts run before the frame's Updates. A key pressed before counts for this frame only.
		/// </summary>
		public static void Frame( float step )
		{
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> scripts = new List<MonoBehaviour>( );
			foreach( GameObject go in Objects.ToArray( ) )
				foreach( Component c in go.components )
					if( c is MonoBehaviour )
						scripts.Add( ( MonoBehaviour )c );

			foreach( MonoBehaviour m in scripts )
				if( Runs( m ) && !m.started )
				{
					m.started = true;
					Call( m, "Start" );
				}
			foreach( MonoBehaviour m in scripts )
				if( Runs( m ) && m.started )
					Call( m, "Update" );
			keys.Clear( );
		}

		internal static bool GetKeyDown( KeyCode key )
		{
			return keys.Contains( key );
		}

		static bool Runs( MonoBehaviour m )
		{
			return m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;
		}

		static void Call( MonoBehaviour m, string method )
		{
			MethodInfo info = m.GetType( ).GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes );
			if( info != null )
				info.Invoke( m, null );
		}

		/// <summary>
		/// Awake once, when the script first finds its object active; then OnEnable while it stays so.
		/// </summary>
		internal static void Wake( MonoBehaviour m )
		{
			if( !m.gameObject.activeInHierarchy )
				return;
			if( !m.awoken )
			{
				m.awoken = true;
				Call( m, "Awake" );
			}
			if( m.enabled && m.gameObject.activeInHierarchy )
				Call( m, "OnEnable" );
		}

		internal static void Wake( GameObject go )
		{
			if( !go.activeInHierarchy )
				return;
			foreach( Component c in go.components.ToArray( ) )
				if( c is MonoBehaviour )
					Wake( ( MonoBehaviour )c );
			foreach( Transform child in go.transform.children.ToArray( ) )
				Wake( child.gameObject );
		}

		internal static GameObject Copy( GameObject original, Dictionary<object, object> copies )
		{
			GameObject go = new GameObject( original.name );
			go.active = original.active;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			copies[original] = go;
			copies[original.transform] = go.transform;
			foreach( Component c in original.components )
				if( !( c is Transform ) )
				{
					Component copy = c.Clone( );
					copy.gameObject = go;
					go.components.Add( copy );
					copies[c] = copy;
				}
			foreach( Transform child in original.transform.children )
				Copy( child.gameObject, copies ).transform.SetParent( go.transform );
			return go;
		}
	}

	/// <summary>
	/// Does not override ==, so a destroyed object here still compares unequal to null, unlike
	/// Unity, where it compares equal to null.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Copies the object with its components and children. Fields that point inside the
		/// original point at the matching parts of the copy.
		/// </summary>
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			Dictionary<object, object> copies = new Dictionary<object, object>( );
			GameObject go = Engine.Copy( ( GameObject )original, copies );
			foreach( object copy in copies.Values )
				foreach( FieldInfo field in copy.GetType( ).GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
				{
					object value = field.GetValue( copy );
					if( value != null && copies.ContainsKey( value ) )
						field.SetValue( copy, copies[value] );
				}
			go.transform.position = position;
			Engine.Wake( go );
			return go;
		}

		public static void Destroy( Object obj )
		{
			// Takes effect at once, unlike Unity, which destroys the object after the current
			// frame's Update loop.
			obj.destroyed = true;
			if( obj is GameObject )
			{
				( ( GameObject )obj ).transform.SetParent( null );
				Forget( ( GameObject )obj );
			}
			else
				( ( Component )obj ).gameObject.components.Remove( ( Component )obj );
		}

		/// <summary>
		/// The frame loop no longer walks a destroyed object or its children.
		/// </summary>
		static void Forget( GameObject go )
		{
			Engine.Objects.Remove( go );
			foreach( Transform child in go.transform )
				Forget( child.gameObject );
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>( );
		internal bool active = true;
		public Transform transform;

		public GameObject( string _name )
		{
			name = _name;
			transform = new Transform( );
			transform.gameObject = this;
			components.Add( transform );
			Engine.Objects.Add( this );
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			if( active == value )
				return;
			active = value;
			// Turning an object off calls no OnDisable here, unlike Unity, which calls OnDisable
			// on its enabled scripts.
			Engine.Wake( this );
		}

		public T GetComponent<T>( ) where T : class
		{
			foreach( Component c in components )
				if( c is T )
					return c as T;
			return null;
		}

		public T AddComponent<T>( ) where T : Component, new( )
		{
			T c = new T( );
			c.gameObject = this;
			components.Add( c );
			if( c is MonoBehaviour )
				Engine.Wake( c as MonoBehaviour );
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>( ) where T : class
		{
			return gameObject.GetComponent<T>( );
		}

		internal virtual Component Clone( )
		{
			return ( Component )MemberwiseClone( );
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override Component Clone( )
		{
			MonoBehaviour copy = ( MonoBehaviour )base.Clone( );
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	/// <summary>
	/// position is the parent's position plus localPosition; SetParent keeps localPosition.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>( );
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform Find( string name )
		{
			// Matches direct children by name only, unlike Unity, which also takes a path such as
			// a/b.
			return children.Find( child => child.gameObject.name == name );
		}

		/// <summary>
		/// Unity's SetParent keeps the world position by default; this one keeps localPosition, so
		/// the object moves with its new parent.
		/// </summary>
		public void SetParent( Transform _parent )
		{
			if( parent != null )
				parent.children.Remove( this );
			parent = _parent;
			if( parent != null )
				parent.children.Add( this );
		}

		public void SetSiblingIndex( int index )
		{
			parent.children.Remove( this );
			parent.children.Insert( index, this );
		}

		public IEnumerator GetEnumerator( )
		{
			return children.GetEnumerator( );
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float _x, float _y, float _z )
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }

		public float magnitude
		{
			get { return ( float )Math.Sqrt( x * x + y * y + z * z ); }
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }

		public override string ToString( )
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z );
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float _x, float _y, float _z, float _w )
		{
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		/// <summary>
		/// Degrees about z, then x, then y.
		/// </summary>
		public static Quaternion Euler( float x, float y, float z )
		{
			return Axis( new Vector3( 0, 1, 0 ), y ) * Axis( new Vector3( 1, 0, 0 ), x ) * Axis( new Vector3( 0, 0, 1 ), z );
		}

		static Quaternion Axis( Vector3 axis, float degrees )
		{
			float s = ( float )Math.Sin( degrees * Math.PI / 360 );
			return new Quaternion( axis.x * s, axis.y * s, axis.z * s, ( float )Math.Cos( degrees * Math.PI / 360 ) );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion( a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Cross( u, v ) * 2;
			return v + t * q.w + Cross( u, t );
		}

		static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float _r, float _g, float _b, float _a )
		{
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}

		public static Color black { get { return new Color( 0, 0, 0, 1 ); } }
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color green { get { return new Color( 0, 1, 0, 1 ); } }
		public static Color red { get { return new Color( 1, 0, 0, 1 ); } }
		public static Color yellow { get { return new Color( 1, 0.92f, 0.016f, 1 ); } }

		public override string ToString( )
		{
			return string.Format( CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a );
		}
	}

	/// <summary>
	/// A plain perspective view: no rotation, x and y grow with the world's, z is the depth.
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main;

		public Vector3 WorldToScreenPoint( Vector3 world )
		{
			Vector3 v = world - transform.position;
			float focal = Screen.height / 2;
			return new Vector3( Screen.width / 2 + focal * v.x / v.z, Screen.height / 2 + focal * v.y / v.z, v.z );
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280x720 here, unlike Unity, where these give the window's size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown( KeyCode key )
		{
			return Engine.GetKeyDown( key );
		}
	}

	/// <summary>
	/// There are no scenes to load: a load and the quit are reported.
	/// </summary>
	public static class Application
	{
		public static void Quit( )
		{
			Engine.Report( "quit" );
		}

		public static void LoadLevel( string name )
		{
			Engine.Report( "load level " + name );
		}
	}

	public static class Mathf
	{
		public static float PingPong( float t, float length )
		{
			float m = t - ( float )Math.Floor( t / ( length * 2 ) ) * length * 2;
			return length - Math.Abs( m - length );
		}
	}

	/// <summary>
	/// Kept in memory for the launch.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> prefs = new Dictionary<string, int>( );

		public static int GetInt( string key, int defaultValue )
		{
			return prefs.ContainsKey( key ) ? prefs[key] : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			prefs[key] = value;
		}
	}

	/// <summary>
	/// The art and sound are missing: every load gives a blank placeholder named after its path.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>( string path ) where T : Object, new( )
		{
			// A load never fails here, unlike Unity, which returns null when nothing is at the
			// path.
			T asset = new T( );
			asset.name = path;
			return asset;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play( )
		{
			Engine.Report( "play " + clip.name );
		}

		public void Stop( )
		{
			Engine.Report( "stop " + clip.name );
		}

		public void PlayOneShot( AudioClip oneShot )
		{
			Engine.Report( "play " + oneShot.name );
		}
	}
}
