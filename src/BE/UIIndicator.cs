/*
 * Each frame pins this UI element to trObject's screen position when a target is set, then keeps
 * it on screen through BESetting.MakeUIInsideScreen.
 */
using UnityEngine;

namespace BE
{
	public class UIIndicator : MonoBehaviour
	{
		Transform		tr;
		public Transform trObject;

		void Start( )
		{
			tr = transform;
		}
		
		void Update( )
		{
			if( trObject != null )
			{
				Vector3 worldPos = trObject.position;
				Vector3 screenPos = Camera.main.WorldToScreenPoint( worldPos );
				screenPos.z = 0;
				tr.position = screenPos;
			}

			BESetting.instance.MakeUIInsideScreen( tr );
		}
	};
}
