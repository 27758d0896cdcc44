/*
 * Builds and runs a radial button menu around a world position. _Show fills it with CircleButton
 * entries laid out by angle: one per tower type in Create mode, or upgrade, sell and optional flag
 * actions for the selected tower in Upgrade mode. A first click on a button highlights it, shows a
 * range preview turret and an info panel; a second click on the same button runs its action, if
 * gold covers the buy price, and hides the menu. The popup is one static instance reached through
 * Show, and Update refreshes every button's price text each frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BE
{
	/// <summary>
	/// Wraps one instantiated button prefab, caching its Image and its "Text", "Icon" and "Icon2"
	/// children, which the constructor expects to find, together with the prices, sprite and action
	/// the popup gives it.
	/// </summary>
	public class CircleButton
	{
		public GameObject	go;
		public Image		Background;
		public Text			text;
		public Image		Icon;
		public Image		Icon2;
		
		public int			BuyPrice;
		public int			SellPrice;
		public Sprite		Symbol;

		/// <summary>
		/// Action run on the confirming click; it is null for lock buttons.
		/// </summary>
		public UnityAction	call;

		/// <summary>
		/// A Disabled button closes the menu on any click, and a Locked one shows no price text;
		/// the popup sets both together for lock buttons.
		/// </summary>
		public bool			Disabled;
		public bool			Locked;

		public CircleButton( GameObject _go, int _BuyPrice, int _SellPrice, Sprite _Symbol, UnityAction _call )
		{
			go			= _go;
			Background	= go.GetComponent<Image>( );
			text		= go.transform.Find( "Text" ).GetComponent<Text>( );
			Icon		= go.transform.Find( "Icon" ).GetComponent<Image>( );
			Icon2		= go.transform.Find( "Icon2" ).GetComponent<Image>( );

			BuyPrice	= _BuyPrice;
			SellPrice	= _SellPrice;
			Symbol		= _Symbol;

			call		= _call;

			Disabled	= false;
			Locked		= false;


			Icon.overrideSprite = Symbol;
			// Every button starts unselected: white background with the symbol visible.
			State( false );
		}

		static Color colorShow		= Color.black;
		/// <summary>
		/// Fully transparent, so State hides one of the two icons by alpha instead of deactivating
		/// it.
		/// </summary>
		static Color colorNotShow	= new Color( 0, 0, 0, 0 );

		/// <summary>
		/// Selected turns the background green and swaps visibility from Icon to Icon2; unselected
		/// restores white and Icon.
		/// </summary>
		public void State( bool Selected )
		{
			if( !Selected )
			{
				Background.color	= Color.white;
				Icon.color			= colorShow;
				Icon2.color			= colorNotShow;
			}
			else
			{
				Background.color	= Color.green;
				Icon.color			= colorNotShow;
				Icon2.color			= colorShow;
			}
		}

		/// <summary>
		/// Shows the buy price if nonzero, else the sell price, else nothing; a buy price turns red
		/// while the gold target is below it, so BuyPrice 50 with 30 gold shows a red "50" and
		/// SellPrice 20 alone shows a yellow "20".
		/// </summary>
		public void Update( )
		{
			if( Locked || ( BuyPrice == 0 && SellPrice == 0 ) )
				text.text = string.Empty;
			else
				text.text = BuyPrice != 0 ? BuyPrice.ToString( ) : SellPrice.ToString( );

			if( BuyPrice != 0 )
				text.color = ( ( int )SceneGame.Gold.Target( ) < BuyPrice ) ? Color.red : Color.yellow;
			else
				text.color = Color.yellow;
		}
	};

	
	
	public class UICirclePopup : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; the static Show depends on it, so the popup object must have woken before
		/// Show is called.
		/// </summary>
		static UICirclePopup	instance;

		public GameObject		prefButton;
		public GameObject		goBand;
        public GameObject       goBuildInfo;

		public Button			buttonBand;


		List<CircleButton>		Buttons = new List<CircleButton>();
		/// <summary>
		/// Index into Buttons of the highlighted button, or -1; it decides whether the next click
		/// selects or confirms.
		/// </summary>
		int						ButtonSelected = -1;
		/// <summary>
		/// Mode from the last _Show; in Upgrade mode button indexes 0, 1 and 2 mean upgrade, sell
		/// and flag in ButtonClicked.
		/// </summary>
		CircleMenuType			eType;
		GameObject				goTurretPreview;
		
		/// <summary>
		/// Tower the upgrade menu was opened for, copied from SceneGame.goTowerSelected and cleared
		/// in Hide.
		/// </summary>
		GameObject				goTurretSelected;
		
		

		void Awake( )
		{
			instance = this;
		}

		void Start( )
		{
			// Starts hidden; _Show reactivates it.
			gameObject.SetActive( false );
		}

		void Update( )
		{
			for( int i = 0; i < Buttons.Count; ++i )
				Buttons[i].Update( );
		}

		/// <summary>
		/// Destroys all button objects and clears the selection before a new layout is built.
		/// </summary>
		public void Reset( )
		{
			for( int i = 0; i < Buttons.Count; ++i )
				Destroy( Buttons[i].go );
			Buttons.Clear( );
			ButtonSelected = -1;
		}

		public CircleButton AddButton( int Angle, int BuyPrice, int SellPrice, Sprite Symbol, UnityAction call )
		{
			GameObject go = ( GameObject )Instantiate( prefButton, Vector3.zero, Quaternion.identity );
			go.transform.SetParent( goBand.transform );
			go.transform.localScale		= Vector3.one;
			// Places the button 90 units from the band centre, rotated Angle degrees about z from
			// straight up, so 0 is the top and 180 the bottom.
			go.transform.localPosition	= Quaternion.Euler( 0, 0, Angle ) * Vector3.up * 90;

			CircleButton circle = new CircleButton( go, BuyPrice, SellPrice, Symbol, call );
			Buttons.Add( circle );
			// The list index is captured in the click handler, so it stays valid only until the
			// next Reset.
			int id = Buttons.Count - 1;

			Button button = go.GetComponent<Button>( );
			// Clearing first leaves this popup's handler as the button's only click listener.
			button.onClick.RemoveAllListeners( );
			button.onClick.AddListener( ( ) => ButtonClicked( id ) );

			return circle;
		}

		public void ButtonClicked( int id )
		{
            BEAudioManager.SoundPlay(6);
			
			
			// A disabled button closes the menu instead of being selected.
			if( id != -1 && Buttons[id].Disabled )
			{
				Hide( );
				return;
			}
			
			// If another button was highlighted, it is only unhighlighted and the new one is
			// selected below; a second click on the same button is the confirm path.
			if( ButtonSelected != -1 )
			{
				if( ButtonSelected != id )
				{
					Buttons[ButtonSelected].State( false );
				}
				else
				{
					// The confirm click is ignored while gold is short of the buy price, so the
					// menu stays open.
					if( Buttons[id].BuyPrice != 0 && ( int )SceneGame.Gold.Target( ) < Buttons[id].BuyPrice )
						return;

					if( Buttons[ButtonSelected].call != null )
						Buttons[ButtonSelected].call( );
					
					Hide( );
					return;
				}
			}
			
			ButtonSelected = id;
			// Level shown in the info panel; newLevel - 1 is the def index, so level 1 reads index
			// 0.
			int newLevel = 1;
			
			if( ButtonSelected != -1 )
			{
				// The button index is used as the tower type for the preview at the build cursor,
				// so Create buttons must be added in type order.
				if( eType == CircleMenuType.Create )
				{
					TurretPreviewReset( );
					TurretPreviewCreate( BEBuildRoot.instance.Cursor.transform.position, id, 1 );
					newLevel = 1;
				}
				else if( eType == CircleMenuType.Upgrade )
				{
					// Index 0 previews the next level at the tower's spot, index 1 only clears the
					// preview, and index 2 runs its action at once without a confirm click.
					if( id == 0 )
					{
						BETurret t = goTurretSelected.GetComponent<BETurret>( );
						TurretPreviewReset( );
						TurretPreviewCreate( t.transform.position, t.Type, t.Level + 1 );
						newLevel = t.Level + 1;
					}
					else if( id == 1 )
					{
						TurretPreviewReset( );
					}
					else if( id == 2 )
					{
						TurretPreviewReset( );

						if( Buttons[ButtonSelected].call != null )
							Buttons[ButtonSelected].call( );
						Hide( );
						return;
					}
				}
				else
				{
				}
				
				// Index 2 has already returned, so only upgrade, sell and Create buttons get
				// highlighted.
				Buttons[ButtonSelected].State( true );
				
				Vector3 vPos = goBand.transform.localPosition;
				
				if( eType == CircleMenuType.Create )
				{
					TowerDef towerDef = TDDatabase.GetTowerDef( ButtonSelected, newLevel - 1 );

					// The info panel goes 280 units to the side opposite the band's horizontal
					// offset: a band left of centre (x < 0) puts it at +280.
					goBuildInfo.transform.localPosition = new Vector3( ( vPos.x < 0 ? 280 : -280 ), 0, 0 );
					goBuildInfo.transform.Find( "Circle" ).gameObject.SetActive( true );
					goBuildInfo.transform.Find( "Circle" ).transform.Find( "Icon" ).GetComponent<Image>( ).overrideSprite = towerDef.Icon;
					goBuildInfo.transform.Find( "Title" ).GetComponent<Text>( ).text = towerDef.Name;
					goBuildInfo.transform.Find( "Info" ).GetComponent<Text>( ).text = towerDef.Explain;
					goBuildInfo.SetActive( true );

				}
				else
				{
					if( id == 0 )
					{
						BETurret t = goTurretSelected.GetComponent<BETurret>( );
						// Indexed like Create's newLevel - 1 with newLevel = t.Level + 1, so the
						// panel describes the level the upgrade would reach.
						TowerDef towerDef = TDDatabase.GetTowerDef( t.Type, t.Level );

						goBuildInfo.transform.localPosition = new Vector3( ( vPos.x < 0 ? 280 : -280 ), 0, 0 );
						goBuildInfo.transform.Find( "Circle" ).gameObject.SetActive( true );
						goBuildInfo.transform.Find( "Circle" ).transform.Find( "Icon" ).GetComponent<Image>( ).overrideSprite = towerDef.Icon;
						goBuildInfo.transform.Find( "Title" ).GetComponent<Text>( ).text = towerDef.Name;
						goBuildInfo.transform.Find( "Info" ).GetComponent<Text>( ).text = towerDef.Explain;
						goBuildInfo.SetActive( true );

					}
					else if( id == 1 )
					{
						goBuildInfo.transform.localPosition = new Vector3( ( vPos.x < 0 ? 280 : -280 ), 0, 0 );
						// Sell has no tower icon, so the circle is hidden and fixed text is shown.
						goBuildInfo.transform.Find( "Circle" ).gameObject.SetActive( false );
						goBuildInfo.transform.Find( "Title" ).GetComponent<Text>( ).text = "Sell Tower";
						goBuildInfo.transform.Find( "Info" ).GetComponent<Text>( ).text = "sell this tower and get refund";
						goBuildInfo.SetActive( true );
					}
				}				
			}
		}

		/// <summary>
		/// Does nothing when no preview exists, so every caller can run it before creating a new
		/// one.
		/// </summary>
		public void TurretPreviewReset( )
		{
			if( goTurretPreview == null )
				return;
			
			Destroy( goTurretPreview );
			goTurretPreview = null;
		}
		
		/// <summary>
		/// Every caller resets the previous preview first, because this overwrites goTurretPreview.
		/// </summary>
		public void TurretPreviewCreate( Vector3 pos, int type, int level )
		{
			// 사정거리를 그려준다.
			goTurretPreview = BEBuildRoot.instance.TurretCreate( pos, type, level, true );
			BETurret t		= goTurretPreview.GetComponent<BETurret>( );
			t.SetRangeShow( true );
		}

		public void _Show( CircleMenuType type, Vector3 posWorld )
		{
			// The band's Button stays disabled until the opening tween finishes and ShowAfter
			// turns it back on.
			buttonBand.enabled = false;
			BEAudioManager.SoundPlay( 6 );

			eType = type;
			Reset( );

			SceneGame gameScene = SceneGame.instance;

			if( eType == CircleMenuType.Create )
			{
				int typeCount = TDDatabase.instance.Towers.Count;
				// Buttons are spread evenly, each centred in its slice: 4 types give angle 90 and
				// buttons at 45, 135, 225 and 315; integer division with 7 types gives 51 and
				// leaves a small gap.
				int angle = ( int )( 360f / typeCount );
				int offsetAngle = angle / 2;
				
				for( int i = 0; i < typeCount; ++i )
				{
					int clickAngle = offsetAngle + angle * i;
					
					// A limit of 0 marks a type unavailable in this stage; it gets a lock button
					// with no action.
					if( gameScene.TowerLevelLimit[i] == 0 )
					{
						CircleButton button = AddButton( clickAngle, 0, 0, Resources.Load<Sprite>( "Icons/Lock" ), null );
						button.Disabled = true;
						button.Locked = true;
					}
					else
					{
						// Copy of i so each closure builds its own type instead of the loop
						// variable's final value.
						int typeId = i;
						TowerType towerType = TDDatabase.GetTowerType( i );
						AddButton( clickAngle, towerType.Defs[0].BuildPrice, 0, towerType.Icon, ( ) =>
						{
							BEBuildRoot.instance.TurretAdd( typeId );
						} );
					}
				}
			}
			else if( eType == CircleMenuType.Upgrade )
			{
				// Layout is upgrade or lock at 0 degrees (index 0), sell at 180 (index 1), and for
				// type 0 only a smaller flag at 240 (index 2), matching the indexes ButtonClicked
				// checks.
				goTurretSelected = SceneGame.goTowerSelected;
				BETurret turret = SceneGame.goTowerSelected.GetComponent<BETurret>( );
				TowerType towerType = TDDatabase.GetTowerType( turret.Type );
				// Level is 1-based here: Defs[Level - 1] is the current level's def and supplies
				// the upgrade and sell prices.
				TowerDef towerDef = towerType.Defs[turret.Level - 1];

				// No upgrade once the tower has reached this stage's level limit for its type.
				if( gameScene.TowerLevelLimit[turret.Type] <= turret.Level )
				{
					CircleButton button = AddButton( 0, 0, 0, Resources.Load<Sprite>( "Icons/Lock" ), null );
					button.Disabled = true;
					button.Locked = true;
				}
				else
				{
					AddButton( 0, towerDef.UpgradePrice, 0,  Resources.Load<Sprite>( "Icons/UpArrow" ), ( ) =>
					{
						BEBuildRoot.instance.TurretUpgrade( );
					} );
				}
				
				AddButton( 180, 0, towerDef.SellPrice, Resources.Load<Sprite>( "Icons/Dollar" ), ( ) =>
				{
					BEBuildRoot.instance.TurretSell( );
				} );
				
				if( turret.Type == 0 )
				{
					CircleButton button = AddButton( 240, 0, 0, Resources.Load<Sprite>( "Icons/Flag" ), ( ) =>
					{
						BEBuildRoot.instance.SetDestination();
					} );

					button.go.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
				}
			}
			else
			{
			}

			Vector3 posScreen = Camera.main.WorldToScreenPoint( posWorld );
			// The band is placed at posWorld's screen position; z is zeroed for screen-space UI.
			posScreen.z = 0;
			goBand.transform.position = posScreen;
			
			gameObject.SetActive( true );
			// Stays true until HideProcess runs after the closing tween.
			SceneGame.isModalShow = true;

			BETween t = BETween.scale( goBand, 0.1f, new Vector3( 0.5f, 0.5f, 0.5f ), new Vector3( 1.0f, 1.0f, 1.0f ) );
			t.method = BETweenMethod.easeOutBack;
			t.onFinish = ( ) =>
			{
				ShowAfter( );
			};
		}

		public void ShowAfter( )
		{
			buttonBand.enabled = true;
		}

		public void Hide( )
		{
            goBuildInfo.SetActive( false );

			BETween t = BETween.scale( goBand, 0.1f, new Vector3( 1.0f, 1.0f, 1.0f ), new Vector3( 0.5f, 0.5f, 0.5f ) );
			t.method = BETweenMethod.easeInBack;
			t.onFinish = ( ) =>
			{
				HideProcess( );
			};

			// While a destination is being set by the flag action, the tower stays selected.
			if( !BEBuildRoot.instance.InSetDestination )
				SceneGame.instance.TowerSelect( null );

			TurretPreviewReset( );

			if( eType == CircleMenuType.Upgrade )
				goTurretSelected = null;
		}

		/// <summary>
		/// Runs when the closing tween ends, so the popup stays visible and modal during the 0.1
		/// second shrink.
		/// </summary>
		public void HideProcess( )
		{
			gameObject.SetActive( false );
			SceneGame.isModalShow = false;
		}
		
		static public void Show( CircleMenuType type, Vector3 posWorld )
		{
			instance._Show( type, posWorld );
		}

		
	};
}
