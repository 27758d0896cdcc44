/*
 * When UseScale is set, scales the object uniformly between ScaleMin and ScaleMax and back; each
 * sweep takes 1 / ScaleSpeed seconds, so the defaults grow from 1.0 to 1.2 in one second.
 */
using UnityEngine;

namespace BE
{
	public class UISimpleAnimation : MonoBehaviour
	{
		Transform tr;

		public bool	UseScale	= false;
		public float ScaleMin	= 1.0f;
		public float ScaleMax	= 1.2f;
		public float ScaleSpeed = 1.0f;

		void Start( )
		{
			tr = transform;
		}
		
		void Update( )
		{
			if( UseScale )
			{
				float range = Mathf.PingPong( Time.time * ScaleSpeed, 1 ) * ( ScaleMax - ScaleMin ) + ScaleMin;
				tr.localScale = new Vector3( range, range, range );
			}
		}
	}
}
