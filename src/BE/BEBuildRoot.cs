/*
 * Places, upgrades and sells towers and charges for them through the gold counter. TurretCreate
 * makes a Tower with a Range child and a BETurret, placed under this root unless it is a preview.
 * TurretAdd builds a level 1 tower on the cursor's tile, and the upgrade and the sale act on
 * SceneGame.goTowerSelected.
 */
using UnityEngine;

namespace BE
{
	public class BEBuildRoot : MonoBehaviour
	{
		public static BEBuildRoot instance;

		// Marks the tile that the player tapped.
		public GameObject	Cursor;
		public bool			InSetDestination = false;

		void Awake( )
		{
			instance = this;
		}

		/// <summary>
		/// A built tower is a child of the build root; a preview stays outside it.
		/// </summary>
		public GameObject TurretCreate( Vector3 pos, int type, int level, bool preview )
		{
			GameObject go = new GameObject( "Tower" );
			if( !preview )
				go.transform.SetParent( transform );
			go.transform.position = pos;
			// Made before the BETurret so that SetRangeShow can find it by name.
			new GameObject( "Range" ).transform.SetParent( go.transform );

			BETurret turret = go.AddComponent<BETurret>( );
			turret.Type		= type;
			turret.Level	= level;
			turret.SetRangeShow( false );
			return go;
		}

		public void TurretAdd( int type )
		{
			TurretCreate( Cursor.transform.position, type, 1, false );
			Pay( TDDatabase.GetTowerDef( type, 0 ).BuildPrice );
		}

		public void TurretUpgrade( )
		{
			BETurret turret = SceneGame.goTowerSelected.GetComponent<BETurret>( );
			// Defs is indexed from 0 while Level starts at 1: a level 1 Archer pays
			// Defs[0].UpgradePrice, 80, and becomes level 2.
			Pay( TDDatabase.GetTowerDef( turret.Type, turret.Level - 1 ).UpgradePrice );
			turret.Level++;
		}

		public void TurretSell( )
		{
			BETurret turret = SceneGame.goTowerSelected.GetComponent<BETurret>( );
			// A negative price adds gold: selling a level 2 Archer pays back 80.
			Pay( -TDDatabase.GetTowerDef( turret.Type, turret.Level - 1 ).SellPrice );
			Destroy( turret.gameObject );
		}

		public void SetDestination( )
		{
			InSetDestination = true;
		}

		void Pay( int price )
		{
			SceneGame.Gold.ChangeTo( SceneGame.Gold.Target( ) - price );
		}
	};
}
