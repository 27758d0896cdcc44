/*
 * Makes a new copy of the prefab on each call, with no reuse; the position is set again after
 * parenting so the copy ends at the given world position.
 */
using UnityEngine;

namespace BE
{
	public class BEObjectPool
	{
		public static GameObject Spawn( GameObject prefab, Transform parent, Vector3 position, Quaternion rotation )
		{
			GameObject go = ( GameObject )Object.Instantiate( prefab, position, rotation );
			go.transform.SetParent( parent );
			go.transform.position = position;
			return go;
		}
	};
}
