// Stand-in for the Unity engine's UI and events: the members that the scripts call.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction( );
	public delegate void UnityAction<T0>( T0 arg0 );

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener( UnityAction call ) { calls += call; }
		public void RemoveAllListeners( ) { calls = null; }
		public void Invoke( ) { if( calls != null ) calls( ); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;

		public void AddListener( UnityAction<T0> call ) { calls += call; }
		public void Invoke( T0 arg0 ) { if( calls != null ) calls( arg0 ); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite overrideSprite;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	/// <summary>
	/// This stub Slider adds no members to Behaviour, unlike Unity's Slider, which has a value,
	/// minValue, maxValue and an onValueChanged event.
	/// </summary>
	public class Slider : Behaviour
	{
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent( );

		internal override Component Clone( )
		{
			Button copy = ( Button )base.Clone( );
			copy.onClick = new UnityEvent( );
			return copy;
		}
	}

	/// <summary>
	/// Setting isOn to a new value invokes onValueChanged, as a tap does.
	/// </summary>
	public class Toggle : Behaviour
	{
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>( );

		public bool isOn
		{
			get { return on; }
			set
			{
				if( on == value )
					return;
				on = value;
				onValueChanged.Invoke( value );
			}
		}
	}
}
