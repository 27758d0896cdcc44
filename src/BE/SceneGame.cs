/*
 * Holds the stage's state in statics. Awake makes fresh Gold and Life counters from the start
 * values, Update asks UIInGame to sort the health bars each frame, and TowerSelect moves the range
 * display from the old selection to the new.
 */
using UnityEngine;

namespace BE
{
	public class SceneGame : MonoBehaviour
	{
		public static SceneGame instance;
		public static BENumber Gold;
		public static BENumber Life;
		public static GameObject goTowerSelected;
		public static bool isModalShow = false;
		public static float Speed = 1;

		public int LifeStart = 20;
		public int GoldStart = 200;
		// The highest level each tower type may reach in this stage. 0 locks the type.
		public int[] TowerLevelLimit = { 3, 3, 2, 0 };
		public GameObject goUIInfo;

		void Awake( )
		{
			instance = this;
			Gold = new BENumber( GoldStart );
			Life = new BENumber( LifeStart );
		}

		void Update( )
		{
			UIInGame.instance.SortHealthBar( );
		}

		public void TowerSelect( GameObject go )
		{
			// Passing null clears the selection and hides the old tower's range.
			if( goTowerSelected != null )
				goTowerSelected.GetComponent<BETurret>( ).SetRangeShow( false );

			goTowerSelected = go;

			if( goTowerSelected != null )
				goTowerSelected.GetComponent<BETurret>( ).SetRangeShow( true );
		}
	};
}
