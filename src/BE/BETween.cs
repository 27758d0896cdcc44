/*
 * Animates either an object's scale or its Graphic's alpha. The factories add a BETween and set
 * the range, and callers may then set method, delay and onFinish. Each Update waits out the delay,
 * eases the progress from 0 to 1 and applies it. At progress 1 the tween removes itself and calls
 * onFinish.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BE
{
	public enum BETweenMethod
	{
		easeOut,
		easeOutBack,
		easeInBack,
	};

	/// <summary>
	/// Runs on unscaled time, so a dialog that pauses the game still finishes its tween.
	/// </summary>
	public class BETween : MonoBehaviour
	{
		public BETweenMethod	method;
		public float			delay;
		public UnityAction		onFinish;

		float			duration;
		float			elapsed;
		Vector3			scaleFrom;
		Vector3			scaleTo;
		Graphic			graphic;
		float			alphaFrom;
		float			alphaTo;

		public static BETween scale( GameObject go, float duration, Vector3 from, Vector3 to )
		{
			BETween t = go.AddComponent<BETween>( );
			t.duration	= duration;
			t.scaleFrom	= from;
			t.scaleTo	= to;
			return t;
		}

		/// <summary>
		/// Fades the object's Image or Text from its current alpha.
		/// </summary>
		public static BETween alpha( GameObject go, float duration, float alpha )
		{
			BETween t = go.AddComponent<BETween>( );
			t.duration	= duration;
			t.graphic	= go.GetComponent<Graphic>( );
			t.alphaFrom	= t.graphic.color.a;
			t.alphaTo	= alpha;
			return t;
		}

		void Update( )
		{
			elapsed += Time.unscaledDeltaTime;
			if( elapsed < delay )
				return;

			// Progress after the delay: duration 0.5, delay 0.1 and 0.35 s elapsed give rate 0.5.
			float rate = Math.Min( 1, ( elapsed - delay ) / duration );
			float value = Ease( rate );

			if( graphic != null )
			{
				Color color = graphic.color;
				color.a = alphaFrom + ( alphaTo - alphaFrom ) * value;
				graphic.color = color;
			}
			else
				transform.localScale = scaleFrom + ( scaleTo - scaleFrom ) * value;

			if( rate < 1 )
				return;

			// Removed before onFinish runs, so the callback can add a new tween to the same
			// object.
			Destroy( this );
			if( onFinish != null )
				onFinish( );
		}

		float Ease( float rate )
		{
			const float back = 1.70158f;

			if( method == BETweenMethod.easeOutBack )
			{
				rate -= 1;
				// Overshoots before settling: rate 0.5 gives about 1.09.
				return 1 + rate * rate * ( ( back + 1 ) * rate + back );
			}
			if( method == BETweenMethod.easeInBack )
				return rate * rate * ( ( back + 1 ) * rate - back );
			// easeOut, the default: rate 0.5 gives 0.75.
			return rate * ( 2 - rate );
		}
	};
}
