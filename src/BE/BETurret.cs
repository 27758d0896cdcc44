/*
 * Holds a tower's type and level; SetRangeShow needs a child named Range, or it throws.
 */
using UnityEngine;

namespace BE
{
	public class BETurret : MonoBehaviour
	{
		public int Type;
		public int Level;

		public void SetRangeShow( bool show )
		{
			transform.Find( "Range" ).gameObject.SetActive( show );
		}
	};
}
