/*
 * Each test drives a scripted stage through text commands passed to Stage.Run, then checks the
 * scene through Stage.Find, the tower list, the gold target, PlayerPrefs and the lines logged in
 * Engine.Reports. Most tests begin with Launch, which resets the static engine and writes the
 * saved settings before a new Stage is built. Engine, SceneGame, BESetting and PlayerPrefs hold
 * state that every test shares. For that reason the assembly attribute below turns off parallel
 * runs.
 */
using System;
using BE;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one scene at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Tests
{
	public class GameTests
	{
		/// <summary>
		/// A new launch of the stage with the given saved settings; the tutorial is skipped
		/// unless it is asked for.
		/// </summary>
		static Stage Launch( bool tutorial = false, int showInstruction = 100, int activeScene = 0 )
		{
			// The reset comes before any setting is written, so the Stage built below starts from
			// exactly these values.
			Engine.Reset( );
			PlayerPrefs.SetInt( "ShowInstruction", showInstruction );
			PlayerPrefs.SetInt( "ActiveSceneID", activeScene );
			// Zeroing the run count lets the tutorial open when it is asked for; the shut-tutorial
			// test shows a stage that has already run keeps it closed.
			BESetting.StageRunCount = 0;
			Stage stage = new Stage( );
			if( !tutorial )
				stage.Run( "click Skip" );
			// The log is cleared so that assertions see only what happens after launch.
			Engine.Reports.Clear( );
			return stage;
		}

		/// <summary>
		/// On the build menu the first click on a button only previews that tower and the second
		/// builds it, as the first test shows.
		/// </summary>
		static void Build( Stage stage, string where, int button )
		{
			stage.Run( "build " + where );
			stage.Run( "click Button " + button );
			stage.Run( "click Button " + button );
		}

		static Text Label( int button )
		{
			return Stage.Find( "Button", button ).transform.Find( "Text" ).GetComponent<Text>( );
		}

		/// <summary>
		/// Projects a point raised by up onto the screen and zeroes z, so it can be compared with
		/// the positions of UI elements.
		/// </summary>
		static Vector3 Screen( Transform tr, float up )
		{
			Vector3 pos = Camera.main.WorldToScreenPoint( tr.position + new Vector3( 0, up, 0 ) );
			return new Vector3( pos.x, pos.y, 0 );
		}

		[Fact]
		public void BuildMenuPreviewsThenBuildsAndCharges( )
		{
			Stage stage = Launch( );
			stage.Run( "build 0 0" );
			stage.Run( "click Button 2" );

			// After a single click the menu shows the Archer title and a preview tower, but
			// nothing is built yet.
			Assert.Equal( "Archer", Stage.Find( "Title" ).GetComponent<Text>( ).text );
			Assert.NotNull( Stage.Find( "Tower" ) );
			Assert.Empty( Stage.Towers( ) );

			stage.Run( "click Button 2" );
			Assert.Equal( 1, Stage.Towers( )[0].Type );
			Assert.Equal( 1, Stage.Towers( )[0].Level );
			Assert.Equal( 120, SceneGame.Gold.Target( ) );
			// Button 2 is gone once the build is confirmed, so the menu has closed.
			Assert.Null( Stage.Find( "Tower", 2 ) );
			Assert.False( SceneGame.isModalShow );
		}

		[Fact]
		public void TowerMenuUpgradesSellsAndSetsTheFlag( )
		{
			Stage stage = Launch( );
			Build( stage, "0 0", 2 );
			stage.Run( "select 1" );
			stage.Run( "click Button 1" );
			stage.Run( "click Button 1" );
			Assert.Equal( 2, Stage.Towers( )[0].Level );
			// Upgrading drops the gold target from 120 to 40, so the upgrade costs 80.
			Assert.Equal( 40, SceneGame.Gold.Target( ) );
			Assert.Null( SceneGame.goTowerSelected );

			stage.Run( "select 1" );
			stage.Run( "click Button 2" );
			stage.Run( "click Button 2" );
			Assert.Empty( Stage.Towers( ) );
			// Selling returns the gold target to 120, its value just after the build.
			Assert.Equal( 120, SceneGame.Gold.Target( ) );

			// The flag acts on the first tap, and its tower stays selected.
			Build( stage, "0 0", 1 );
			stage.Run( "select 1" );
			// A single tap, where building and upgrading need two.
			stage.Run( "click Button 3" );
			Assert.True( BEBuildRoot.instance.InSetDestination );
			Assert.Same( Stage.Towers( )[0].gameObject, SceneGame.goTowerSelected );
			Assert.False( SceneGame.isModalShow );
		}

		[Fact]
		public void MenuPricesShowAgainstTheGold( )
		{
			Stage stage = Launch( );
			stage.Run( "gold 75" );
			stage.Run( "build 0 0" );
			// With 75 gold, the 70 price shows yellow because it can be paid, while 80 shows red
			// because it cannot.
			Assert.Equal( "70", Label( 1 ).text );
			Assert.Equal( Color.yellow, Label( 1 ).color );
			Assert.Equal( "80", Label( 2 ).text );
			Assert.Equal( Color.red, Label( 2 ).color );
			Assert.Equal( string.Empty, Label( 4 ).text );

			stage.Run( "click Button 1" );
			stage.Run( "click Button 1" );
			stage.Run( "select 1" );
			// After the 70 tower is built only 5 gold is left, yet button 2 on the tower menu
			// shows 35 in yellow.
			Assert.Equal( "35", Label( 2 ).text );
			Assert.Equal( Color.yellow, Label( 2 ).color );
		}

		[Fact]
		public void HealthBarsFollowTheirObjectsNearestDrawnLast( )
		{
			Stage stage = Launch( );
			stage.Run( "gold 500" );
			Build( stage, "0 0", 1 );
			Build( stage, "0 10", 1 );
			stage.Run( "bar 1" );
			stage.Run( "bar 2" );

			Transform root = UIInGame.instance.healthRoot;
			Vector3[] positions = new Vector3[2];
			int i = 0;
			foreach( Transform bar in root )
				positions[i++] = bar.position;
			// Child order is draw order, so the second tower's bar comes first and the first
			// tower's bar comes last; each bar sits 2 units above its tower.
			Assert.Equal( Screen( Stage.Towers( )[1].transform, 2 ), positions[0] );
			Assert.Equal( Screen( Stage.Towers( )[0].transform, 2 ), positions[1] );
		}

		[Fact]
		public void IndicatorFollowsItsObjectInsideTheScreen( )
		{
			Stage stage = Launch( );
			Build( stage, "0 0", 1 );
			stage.Run( "follow 1" );
			Assert.Equal( Screen( Stage.Towers( )[0].transform, 0 ), stage.indicator.transform.position );

			Stage.Towers( )[0].transform.position = new Vector3( 100, 0, 0 );
			// The wait lets the indicator update; with the tower far to the right, its x is held
			// at 1280 instead of following the tower off the screen.
			stage.Run( "wait 0.1" );
			Assert.Equal( 1280, stage.indicator.transform.position.x );
		}

		[Fact]
		public void TutorialPagesThroughAndSavesItsToggle( )
		{
			Stage stage = Launch( true );
			Assert.True( SceneGame.isModalShow );
			Assert.Null( Stage.Find( "UIInGame" ) );
			Assert.NotNull( Stage.Find( "Page1" ) );

			stage.Run( "click Next" );
			// Two Next clicks reach Page3, which has no Next button.
			stage.Run( "click Next" );
			Assert.NotNull( Stage.Find( "Page3" ) );
			Assert.Null( Stage.Find( "Next" ) );

			stage.Run( "click ShowAlways" );
			// ShowAlways writes 0 to ShowInstruction, the same value that keeps the tutorial shut
			// in the next test.
			Assert.Equal( 0, PlayerPrefs.GetInt( "ShowInstruction", 100 ) );
			stage.Run( "click GotIt" );
			Assert.False( SceneGame.isModalShow );
			Assert.NotNull( Stage.Find( "UIInGame" ) );
		}

		[Fact]
		public void TutorialStaysShutWhenOffOrAfterAStageHasRun( )
		{
			// ShowInstruction set to 0 keeps the tutorial from opening even when it is asked for.
			Launch( true, 0 );
			Assert.NotNull( Stage.Find( "UIInGame" ) );

			Stage stage = Launch( true );
			stage.Run( "click Skip" );
			stage.Run( "result lose" );
			stage.Run( "click Retry" );
			// The reset here does not zero StageRunCount, so the new Stage sees that a stage has
			// already run and skips the tutorial.
			Engine.Reset( );
			new Stage( );
			Assert.NotNull( Stage.Find( "UIInGame" ) );
		}

		[Fact]
		public void QuitDialogQuitsOnOkAndClosesOnCancelOrEscape( )
		{
			Stage stage = Launch( );
			stage.Run( "quit" );
			stage.Run( "click Cancel" );
			Assert.False( SceneGame.isModalShow );
			Assert.Null( Stage.Find( "Ok" ) );

			stage.Run( "quit" );
			stage.Run( "key Escape" );
			Assert.Null( Stage.Find( "Ok" ) );

			stage.Run( "quit" );
			// Ok logs a quit line, where Cancel and Escape only close the dialog.
			Assert.Contains( "  quit\n", stage.Run( "click Ok" ) );
		}

		[Fact]
		public void OptionDialogPausesMutesAndContinues( )
		{
			Stage stage = Launch( );
			stage.Run( "option" );
			// Opening the option dialog pauses the game through the time scale.
			Assert.Equal( 0, Time.timeScale );
			// The opening tween ends although the game is paused.
			Assert.Equal( Vector3.one, Stage.Find( "Option" ).transform.Find( "Dialog" ).localScale );

			Assert.Contains( "  stop Sound/Music\n", stage.Run( "click Music" ) );
			stage.Run( "click Sound" );
			Assert.Equal( 0, PlayerPrefs.GetInt( "MusicVolume", 100 ) );
			Assert.Equal( 0, PlayerPrefs.GetInt( "SoundVolume", 100 ) );
			// Turning music back on restarts the track, and a gold line follows at once in the
			// log.
			Assert.StartsWith( "  play Sound/Music\ngold", stage.Run( "click Music" ) );
			stage.Run( "click Sound" );
			Assert.Equal( 100, PlayerPrefs.GetInt( "MusicVolume", 0 ) );
			Assert.Equal( 100, PlayerPrefs.GetInt( "SoundVolume", 0 ) );

			// Continue plays a sound and restores the time scale.
			Assert.StartsWith( "  play Sound/6\n", stage.Run( "click Continue" ) );
			Assert.Equal( 1, Time.timeScale );
			Assert.False( SceneGame.isModalShow );

			stage.Run( "option" );
			stage.Run( "key Escape" );
			Assert.Equal( 1, Time.timeScale );
			Assert.Null( Stage.Find( "Option" ) );

			stage.Run( "option" );
			// Leaving to the menu loads the Stage scene and also restores the time scale.
			Assert.Contains( "  load level Stage\n", stage.Run( "click Menu" ) );
			Assert.Equal( 1, Time.timeScale );
		}

		[Fact]
		public void ResultSavesStarsAndLoadsNextOrRetry( )
		{
			Stage stage = Launch( );
			stage.Run( "result win" );
			// The wait gives the result screen time to fill in its title and stars.
			stage.Run( "wait 2" );
			Assert.Equal( "Success!!!", Stage.Find( "Title" ).GetComponent<Text>( ).text );
			// With the life left at launch, a win saves 3 stars for stage 0.
			Assert.Equal( 3, PlayerPrefs.GetInt( "StageStar0", 0 ) );
			Assert.Equal( 1, Stage.Find( "Star3" ).GetComponent<Image>( ).color.a );

			Assert.Contains( "  load level Game1\n", stage.Run( "click Next" ) );
			// Next advances the saved scene ID from 0 to 1 and loads Game1.
			Assert.Equal( 1, PlayerPrefs.GetInt( "ActiveSceneID", 0 ) );

			stage.Run( "result lose" );
			Assert.Equal( "GameOver", Stage.Find( "Title" ).GetComponent<Text>( ).text );
			// A loss shows no Next button, only Retry.
			Assert.Null( Stage.Find( "Next", 2 ) );
			Assert.Contains( "  load level Game1\n", stage.Run( "click Retry" ) );
		}

		/// <summary>
		/// For example, 20 life left gives 3 stars, 10 gives 2 and 1 gives 1; the third star is
		/// opaque only when all 3 are earned.
		/// </summary>
		[Theory]
		[InlineData( 20, 3 )]
		[InlineData( 10, 2 )]
		[InlineData( 1, 1 )]
		public void ResultStarsFollowTheLifeLeft( int life, int stars )
		{
			Stage stage = Launch( );
			stage.Run( "life " + life );
			stage.Run( "result win" );
			stage.Run( "wait 2" );
			Assert.Equal( stars, PlayerPrefs.GetInt( "StageStar0", 0 ) );
			Assert.Equal( stars == 3 ? 1 : 0, Stage.Find( "Star3" ).GetComponent<Image>( ).color.a );
		}

		[Fact]
		public void NextHidesAfterTheLastStageWhichLoadsNothing( )
		{
			// Launching on scene 1 makes it the last stage, so a win hides Next.
			Stage stage = Launch( false, 100, 1 );
			stage.Run( "result win" );
			Assert.Null( Stage.Find( "Next", 2 ) );

			// The handler is called directly because its button is hidden; it neither loads a
			// level nor changes the scene ID.
			Stage.Find( "Result" ).GetComponent<UIResult>( ).OnButtonNext( );
			Assert.DoesNotContain( Engine.Reports, report => report.StartsWith( "load level" ) );
			Assert.Equal( 1, BESetting.ActiveSceneID );
		}

		[Fact]
		public void PulseSwingsBetweenItsBounds( )
		{
			Stage stage = Launch( );
			Transform pulse = Stage.Find( "Pulse" ).transform;
			float min = 2, max = 0;
			// 40 steps of 0.05 seconds give 2 seconds of sampling, enough to see the scale reach
			// both bounds near 1.0 and 1.2.
			for( int i = 0; i < 40; ++i )
			{
				stage.Wait( 0.05f );
				min = Math.Min( min, pulse.localScale.x );
				max = Math.Max( max, pulse.localScale.x );
			}
			Assert.InRange( min, 1.0f, 1.01f );
			Assert.InRange( max, 1.19f, 1.2f );
		}

		[Fact]
		public void AdsShowAVideoWhenOneWaitsElseAnInterstitial( )
		{
			// A new Stage that skips Launch logs a video ad; showing a result afterwards logs only
			// an interstitial.
			Engine.Reset( );
			new Stage( );
			Assert.Contains( "ad video", Engine.Reports );

			Engine.Reports.Clear( );
			UIResult.Show( true );
			Assert.Equal( new[] { "ad interstitial" }, Engine.Reports.FindAll( report => report.StartsWith( "ad" ) ) );
		}

		[Fact]
		public void LockedTypeOrLevelOnlyClosesTheMenu( )
		{
			Stage stage = Launch( );
			stage.Run( "build 0 0" );
			// Button 4 on the build menu closes it at once, with no preview tower.
			stage.Run( "click Button 4" );
			Assert.False( SceneGame.isModalShow );
			Assert.Null( Stage.Find( "Tower" ) );

			stage.Run( "gold 500" );
			Build( stage, "0 0", 3 );
			stage.Run( "select 1" );
			stage.Run( "click Button 1" );
			stage.Run( "click Button 1" );
			stage.Run( "select 1" );
			// After the type 3 tower reaches level 2, its upgrade button shows a lock icon, and
			// clicking it only closes the menu.
			Assert.Equal( "Icons/Lock", Stage.Find( "Button" ).transform.Find( "Icon" ).GetComponent<Image>( ).overrideSprite.name );
			stage.Run( "click Button 1" );
			Assert.False( SceneGame.isModalShow );
			Assert.Equal( 2, Stage.Towers( )[0].Level );
		}

		[Fact]
		public void ConfirmingIsRefusedWhileGoldIsShort( )
		{
			Stage stage = Launch( );
			stage.Run( "gold 90" );
			stage.Run( "build 0 0" );
			stage.Run( "click Button 3" );
			// With 90 gold, both clicks on button 3 leave no tower, the menu stays open and the
			// button keeps its green tint.
			stage.Run( "click Button 3" );
			Assert.Empty( Stage.Towers( ) );
			Assert.True( SceneGame.isModalShow );
			Assert.Equal( Color.green, Stage.Find( "Button", 3 ).GetComponent<Image>( ).color );
		}

		[Fact]
		public void RemovingAnUnknownHealthBarThrows( )
		{
			Launch( );
			// Removing a bar that was never added throws ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>( ( ) => UIInGame.instance.RemoveHealthBar( new DepthUI( ) ) );
		}
	}
}
