/*
 * Builds a scene laid out like the game's stage and plays it one typed command at a time. The
 * constructor hangs the camera, game scripts, build root and UI panels under an inactive Scene
 * root and wires their fields and listeners. It then activates the root so each script awakes with
 * its fields set, and runs one frame so Start methods run. Run parses a command, calls into the
 * game through its static instances and Show methods, lets about half a second of frames pass,
 * then drains Engine.Reports and adds a status line. Towers are numbered from 1 in the build
 * root's child order, which Run and Status share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BE;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Plays the engine for one stage: builds the scene that the stage would hold, wired as the
	/// inspector would wire it, and carries out a person's commands between frames.
	/// </summary>
	public class Stage
	{
		/// <summary>
		/// Seconds per frame for Wait and the constructor's first frame, so Run's half-second wait
		/// comes to about ten frames.
		/// </summary>
		const float Step = 0.05f;

		/// <summary>
		/// The bar command copies this prefab.
		/// </summary>
		public GameObject healthBarPrefab;
		/// <summary>
		/// The follow command points this indicator at a tower.
		/// </summary>
		public UIIndicator indicator;

		public Stage( )
		{
			// Kept inactive while it is built, so AddComponent below wakes nothing; activating it
			// at the end calls Awake depth-first, in the order objects were added, after the
			// wiring below is done.
			GameObject scene = new GameObject( "Scene" );
			scene.SetActive( false );

			// The camera stands 20 units back and 10 up from the origin, looking along +z.
			Camera.main = Add( "Main Camera", scene ).AddComponent<Camera>( );
			Camera.main.transform.position = new Vector3( 0, 10, -20 );

			// A root of its own, outside Scene and inactive, so the templates under it never awake
			// or update; only this root is inactive, so copies of HealthBar or Button keep an
			// active flag of true and come alive when instantiated.
			GameObject prefabs = Add( "Prefabs", null );
			prefabs.SetActive( false );
			GameObject prefButton = AddGraphic<Image>( "Button", prefabs ).gameObject;
			prefButton.AddComponent<Button>( );
			AddGraphic<Text>( "Text", prefButton );
			AddGraphic<Image>( "Icon", prefButton );
			AddGraphic<Image>( "Icon2", prefButton );
			// Text, Health and Shield point at the prefab's own children, so Instantiate repoints
			// them at the matching children of each copy.
			healthBarPrefab = Add( "HealthBar", prefabs );
			UIHealthBar bar = healthBarPrefab.AddComponent<UIHealthBar>( );
			bar.Text = AddGraphic<Text>( "Text", healthBarPrefab );
			bar.Health = Add( "Health", healthBarPrefab ).AddComponent<Slider>( );
			bar.Shield = Add( "Shield", healthBarPrefab ).AddComponent<Slider>( );

			GameObject game = Add( "Game", scene );
			game.AddComponent<BESetting>( );
			game.AddComponent<BEAudioManager>( );
			game.AddComponent<TDDatabase>( );
			SceneGame sceneGame = game.AddComponent<SceneGame>( );
			// The cursor is a sibling rather than a child of BuildRoot because Towers() counts
			// each child of BuildRoot as a tower.
			Add( "BuildRoot", scene ).AddComponent<BEBuildRoot>( ).Cursor = Add( "Cursor", scene );

			// The canvas sits at the screen's centre, so a child's localPosition is from there.
			GameObject canvas = Add( "Canvas", scene );
			// Screen.width / 2 is integer division: with a 1280x720 screen the canvas sits at
			// (640, 360, 0).
			canvas.transform.position = new Vector3( Screen.width / 2, Screen.height / 2, 0 );
			sceneGame.goUIInfo = Add( "Info", canvas );
			GameObject inGame = Add( "UIInGame", canvas );
			inGame.AddComponent<UIInGame>( ).healthRoot = Add( "HealthBars", inGame ).transform;
			GameObject overlay = Add( "UIOverlay", canvas );

			UICirclePopup popup = Add( "CirclePopup", canvas ).AddComponent<UICirclePopup>( );
			popup.prefButton = prefButton;
			popup.goBand = AddGraphic<Image>( "Band", popup.gameObject ).gameObject;
			// The band gets its own Button, so tapping it calls popup.Hide.
			popup.buttonBand = ButtonOn( popup.goBand, popup.Hide );
			popup.goBuildInfo = Add( "BuildInfo", popup.gameObject );
			AddGraphic<Image>( "Icon", Add( "Circle", popup.goBuildInfo ) );
			AddGraphic<Text>( "Title", popup.goBuildInfo );
			AddGraphic<Text>( "Info", popup.goBuildInfo );

			// The tutorial waits off screen until it is shown.
			UIInstruction instruction = Add( "Instruction", canvas ).AddComponent<UIInstruction>( );
			instruction.transform.localPosition = new Vector3( 0, 2000, 0 );
			instruction.Dialog = AddGraphic<Image>( "Dialog", instruction.gameObject );
			GameObject dialog = instruction.Dialog.gameObject;
			instruction.images = new GameObject[] { Add( "Page1", dialog ), Add( "Page2", dialog ), Add( "Page3", dialog ) };
			instruction.ButtonSkip = AddButton( "Skip", dialog, instruction.OnButtonSkip );
			instruction.ButtonNext = AddButton( "Next", dialog, instruction.OnButtonNext );
			instruction.ButtonGotIt = AddButton( "GotIt", dialog, instruction.OnButtonGotIt );
			instruction.uiShowAlwaysToggle = AddToggle( "ShowAlways", dialog, true, instruction.ShowAlwaysToggled );
			instruction.UIInGame = inGame;
			instruction.UIOverlay = overlay;

			UIMessage message = Add( "Message", canvas ).AddComponent<UIMessage>( );
			message.Dialog = AddGraphic<Image>( "Dialog", message.gameObject );
			AddButton( "Ok", message.Dialog.gameObject, message.OnButtonOk );
			AddButton( "Cancel", message.Dialog.gameObject, message.OnButtonCancel );

			UIOption option = Add( "Option", canvas ).AddComponent<UIOption>( );
			option.Dialog = AddGraphic<Image>( "Dialog", option.gameObject );
			option.uiMusicToggle = AddToggle( "Music", option.Dialog.gameObject, false, option.MusicToggled );
			option.uiSoundToggle = AddToggle( "Sound", option.Dialog.gameObject, false, option.SoundToggled );
			AddButton( "Menu", option.Dialog.gameObject, option.OnButtonMenu );
			AddButton( "Continue", option.Dialog.gameObject, option.OnButtonContinue );

			UIResult result = Add( "Result", canvas ).AddComponent<UIResult>( );
			result.Dialog = AddGraphic<Image>( "Dialog", result.gameObject );
			dialog = result.Dialog.gameObject;
			result.title = AddGraphic<Text>( "Title", dialog );
			result.stars = new Image[] { AddGraphic<Image>( "Star1", dialog ), AddGraphic<Image>( "Star2", dialog ), AddGraphic<Image>( "Star3", dialog ) };
			result.ButtonMenu = AddButton( "Menu", dialog, result.OnButtonMenu );
			result.ButtonRetry = AddButton( "Retry", dialog, result.OnButtonRetry );
			result.ButtonNext = AddButton( "Next", dialog, result.OnButtonNext );

			indicator = AddGraphic<Image>( "Indicator", canvas ).gameObject.AddComponent<UIIndicator>( );
			AddGraphic<Image>( "Pulse", canvas ).gameObject.AddComponent<UISimpleAnimation>( ).UseScale = true;
			Add( "Ads", scene ).AddComponent<initZap>( );
			Add( "Ad", scene ).AddComponent<showZap>( );

			// Activating the root runs the Awakes; the frame then runs the Starts and a first
			// round of Updates, so the first Run finds the game ready.
			scene.SetActive( true );
			Engine.Frame( Step );
		}

		/// <summary>
		/// With a null parent the object is a root; otherwise it becomes the parent's last child,
		/// which fixes its place in Towers() and in Look's output.
		/// </summary>
		static GameObject Add( string name, GameObject parent )
		{
			GameObject go = new GameObject( name );
			if( parent != null )
				go.transform.SetParent( parent.transform );
			return go;
		}

		static T AddGraphic<T>( string name, GameObject parent ) where T : Graphic, new( )
		{
			return Add( name, parent ).AddComponent<T>( );
		}

		/// <summary>
		/// Puts the Button on an existing object; AddButton uses it on a fresh Image child.
		/// </summary>
		static Button ButtonOn( GameObject go, UnityAction call )
		{
			Button button = go.AddComponent<Button>( );
			button.onClick.AddListener( call );
			return button;
		}

		static GameObject AddButton( string name, GameObject parent, UnityAction call )
		{
			return ButtonOn( AddGraphic<Image>( name, parent ).gameObject, call ).gameObject;
		}

		static Toggle AddToggle( string name, GameObject parent, bool on, UnityAction<bool> call )
		{
			Toggle toggle = AddGraphic<Image>( name, parent ).gameObject.AddComponent<Toggle>( );
			// isOn is set before the listener is added, so the starting value never calls it.
			toggle.isOn = on;
			toggle.onValueChanged.AddListener( call );
			return toggle;
		}

		/// <summary>
		/// The K-th (from 1) active object of that name, in the order they were made.
		/// </summary>
		public static GameObject Find( string name, int k = 1 )
		{
			// Objects lists objects in creation order, so k counts matches from the oldest, and
			// only active matches lower it. A k below 1 never reaches 0 and gives null. The
			// tutorial and result dialogs both have a Next button, so with both shown,
			// Find("Next", 2) gives the result's.
			foreach( GameObject go in Engine.Objects )
				if( go.name == name && go.activeInHierarchy && --k == 0 )
					return go;
			return null;
		}

		public static List<BETurret> Towers( )
		{
			List<BETurret> towers = new List<BETurret>( );
			// A child without a BETurret adds null. Destroy unparents at once, so after a sale the
			// later towers' numbers drop by one.
			foreach( Transform child in BEBuildRoot.instance.transform )
				towers.Add( child.GetComponent<BETurret>( ) );
			return towers;
		}

		public void Wait( float seconds )
		{
			// Runs frames while the summed time is below seconds: Wait(0.12) runs three (t = 0,
			// 0.05, 0.10), and Wait(0) or a negative value runs none.
			for( float t = 0; t < seconds; t += Step )
				Engine.Frame( Step );
		}

		/// <summary>
		/// Carries out one command, lets half a second of frames run, and returns what the engine
		/// reported, what look found, and the status line.
		/// </summary>
		public string Run( string line )
		{
			// Runs of spaces give no empty words; an empty line gives no words at all and falls to
			// the help text.
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			float n = 0;
			// When there are at least two words, the last is read as the number N; TryParse leaves
			// n at 0 when it is not a number. For "build 5" the X is also the last word, so the
			// cursor goes to (5, 0, 5); for "click Next", n is 0 and the first match is clicked.
			float.TryParse( words.Length > 1 ? words[words.Length - 1] : string.Empty, NumberStyles.Float, CultureInfo.InvariantCulture, out n );
			List<BETurret> towers = Towers( );
			// N picks a tower counting from 1; a fraction is truncated (1.5 gives tower 1), and
			// anything outside 1 to the tower count gives null.
			BETurret tower = n >= 1 && n <= towers.Count ? towers[( int )n - 1] : null;
			string look = string.Empty;

			// Checked before the switch so the cases below can use tower. This early return runs
			// no frames, so reports already queued wait for the next Run.
			if( tower == null && ( line.StartsWith( "select" ) || line.StartsWith( "bar" ) || line.StartsWith( "follow" ) ) )
				return "  no such tower\n" + Status( ) + "\n";
			switch( words.Length > 0 ? words[0] : string.Empty )
			{
				case "build":
					// X comes from the second word and throws if it is missing or not a number; Z
					// is N, which is 0 when the last word is not a number.
					BEBuildRoot.instance.Cursor.transform.position = new Vector3( float.Parse( words[1], CultureInfo.InvariantCulture ), 0, n );
					UICirclePopup.Show( CircleMenuType.Create, BEBuildRoot.instance.Cursor.transform.position );
					break;
				case "select":
					SceneGame.instance.TowerSelect( tower.gameObject );
					UICirclePopup.Show( CircleMenuType.Upgrade, tower.transform.position );
					break;
				case "click":
					// K defaults to 1 and is truncated; a name with no active match does nothing.
					GameObject go = Find( words[1], n > 0 ? ( int )n : 1 );
					if( go != null )
						Engine.Tap( go );
					break;
				case "key":
					// The name must be a KeyCode member or Enum.Parse throws; the first frame of
					// the wait below sees the pressed key, and the key is then cleared.
					Engine.Press( ( KeyCode )Enum.Parse( typeof( KeyCode ), words[1] ) );
					break;
				case "wait":
					Wait( n );
					break;
				case "result":
					// Any word other than win shows a loss; the word itself is required.
					UIResult.Show( words[1] == "win" );
					break;
				case "option":
					UIOption.Show( );
					break;
				case "quit":
					UIMessage.Show( );
					break;
				case "tutorial":
					UIInstruction.Show( );
					break;
				case "gold":
					// gold and life set their counter outright, to 0 when no number is given.
					SceneGame.Gold.ChangeTo( n );
					break;
				case "life":
					SceneGame.Life.ChangeTo( n );
					break;
				case "bar":
					// Passes an offset of 2 units up from the tower.
					UIInGame.instance.AddHealthBar( healthBarPrefab, tower.transform, new Vector3( 0, 2, 0 ) );
					break;
				case "follow":
					indicator.trObject = tower.transform;
					break;
				case "look":
					// look reads the scene before the wait below, while the status line is read
					// after it.
					look = Look( Find( words[1] ), "  " );
					break;
				default:
					look = "  commands: build X Z, select N, click NAME [K], key Escape, wait S, result win|lose, option, quit, tutorial, gold N, life N, bar N, follow N, look NAME\n";
					break;
			}
			// Every command that reaches here, look and the help text included, advances about
			// half a second.
			Wait( 0.5f );

			string text = string.Empty;
			// Holds reports from every frame since the last drain, so the first Run also shows
			// what the constructor's Awake and Start calls reported.
			foreach( string report in Engine.Reports )
				text += "  " + report + "\n";
			Engine.Reports.Clear( );
			return text + look + Status( ) + "\n";
		}

		static string Status( )
		{
			List<BETurret> towers = Towers( );
			// selected is the tower's number counting from 1; a selected object no longer under
			// the build root gets IndexOf -1 and shows as 0.
			string text = string.Format( CultureInfo.InvariantCulture, "gold {0} | life {1} | modal {2} | time scale {3} | selected {4} | towers:",
				SceneGame.Gold.Target( ), SceneGame.Life.Target( ), SceneGame.isModalShow ? "yes" : "no", Time.timeScale,
				SceneGame.goTowerSelected == null ? "-" : ( towers.IndexOf( SceneGame.goTowerSelected.GetComponent<BETurret>( ) ) + 1 ).ToString( ) );
			for( int i = 0; i < towers.Count; ++i )
				text += string.Format( " {0} {1} L{2}", i + 1, TDDatabase.GetTowerDef( towers[i].Type, 0 ).Name, towers[i].Level );
			return text;
		}

		static string Look( GameObject go, string indent )
		{
			if( go == null )
				return indent + "nothing active by that name\n";

			// One line per object: name, world position and scale, then text, sprite, colour and
			// toggle state where present; active children follow, two spaces deeper at each level.
			string text = indent + go.name + " at " + go.transform.position + " scale " + go.transform.localScale;
			Graphic graphic = go.GetComponent<Graphic>( );
			if( go.GetComponent<Text>( ) != null )
				text += " \"" + go.GetComponent<Text>( ).text + "\"";
			if( go.GetComponent<Image>( ) != null && go.GetComponent<Image>( ).overrideSprite != null )
				text += " sprite " + go.GetComponent<Image>( ).overrideSprite.name;
			if( graphic != null )
				text += " " + graphic.color;
			if( go.GetComponent<Toggle>( ) != null )
				text += go.GetComponent<Toggle>( ).isOn ? " on" : " off";
			text += "\n";

			foreach( Transform child in go.transform )
				if( child.gameObject.activeInHierarchy )
					text += Look( child.gameObject, indent + "  " );
			return text;
		}
	}
}
