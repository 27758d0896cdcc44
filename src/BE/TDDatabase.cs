/*
 * Holds the tower catalogue: Awake adds four tower types in order, so Barracks is type 0 and
 * Cannon type 3, each with three TowerDefs, one per level from 0. The static getters index the
 * catalogue by type and level. LoadScene counts the run before asking for the scene "Game" plus
 * the id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BE
{
	public class TowerDef
	{
		public int		BuildPrice;
		public int		UpgradePrice;
		public int		SellPrice;
		public Sprite	Icon;
		public string	Name;
		public string	Explain;
	};

	public class TowerType
	{
		public Sprite			Icon;
		public List<TowerDef>	Defs = new List<TowerDef>( );
	};

	public class SceneType
	{
	};

	public class TDDatabase : MonoBehaviour
	{
		public static TDDatabase instance;

		public List<TowerType>	Towers = new List<TowerType>( );
		/// <summary>
		/// Two stage entries, so GetScene gives null for any id other than 0 or 1.
		/// </summary>
		List<SceneType>			Scenes = new List<SceneType>( ) { new SceneType( ), new SceneType( ) };

		void Awake( )
		{
			instance = this;

			// Type 0's units go where its flag sends them.
			AddTower( "Barracks", "Soldiers block the road. The flag sends them elsewhere.", 70 );
			AddTower( "Archer", "Fast arrows at one enemy.", 80 );
			AddTower( "Mage", "Magic bolts that ignore armour.", 100 );
			AddTower( "Cannon", "Shells that hit a whole group.", 120 );
		}

		/// <summary>
		/// Three levels. Each upgrade costs the build price again, and selling refunds half of what
		/// the tower cost.
		/// </summary>
		void AddTower( string name, string explain, int price )
		{
			TowerType type = new TowerType( );
			type.Icon = Resources.Load<Sprite>( "Icons/" + name );

			for( int level = 0; level < 3; ++level )
			{
				TowerDef def		= new TowerDef( );
				def.BuildPrice		= price;
				// The last level has nothing to upgrade to, so its price is 0.
				def.UpgradePrice	= level < 2 ? price : 0;
				// Integer division: an Archer at 80 sells for 40, 80 and 120 at levels 0 to 2, and
				// Barracks at 70 for 35, 70 and 105.
				def.SellPrice		= price * ( level + 1 ) / 2;
				def.Icon			= type.Icon;
				def.Name			= name;
				def.Explain			= explain;
				type.Defs.Add( def );
			}
			Towers.Add( type );
		}

		public static TowerType GetTowerType( int type )
		{
			return instance.Towers[type];
		}

		public static TowerDef GetTowerDef( int type, int level )
		{
			// An unknown type, or a level outside 0 to 2, throws from the list indexer.
			return instance.Towers[type].Defs[level];
		}

		public static SceneType GetScene( int id )
		{
			return ( id >= 0 && id < instance.Scenes.Count ) ? instance.Scenes[id] : null;
		}

		public static void LoadScene( int id )
		{
			// Counted before the load request, so the count already includes the stage being
			// loaded.
			BESetting.StageRunCount++;
			Application.LoadLevel( "Game" + id );
		}
	};
}
