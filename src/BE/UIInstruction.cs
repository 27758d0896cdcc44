/*
 * Runs a three-page instruction dialog shown at Start when instructions are enabled and the stage
 * has never run. _Show hides the in-game and overlay UI and opens page 0, Next steps through the
 * pages, and Skip or Got It close the dialog and restore the hidden UI. The toggle writes the
 * show-instructions setting and saves it.
 */
using UnityEngine;

namespace BE
{
	public class UIInstruction : MonoBehaviour
	{
		const int MaxImages = 3;
		static UIInstruction instance;
		int Page = 0;
		/// <summary>
		/// Needs at least MaxImages entries; SetPage activates only the one matching Page.
		/// </summary>
		public GameObject[]	images;

		public GameObject	ButtonSkip;
		public GameObject	ButtonNext;
		public GameObject	ButtonGotIt;
		public UnityEngine.UI.Toggle	uiShowAlwaysToggle;

		public GameObject	UIInGame;
		public GameObject	UIOverlay;

		public UnityEngine.UI.Image Dialog;

		void Start( )
		{
			instance = this;

			// A ShowInstruction of 0 turns the automatic display off; any other value shows it
			// while StageRunCount is 0.
			if( BESetting.ShowInstruction != 0 && BESetting.StageRunCount == 0 )
				Show( );
		}

		void Update( )
		{
		}

		void SetPage( int page )
		{
			Page = page;
			for( int i = 0; i < MaxImages; ++i )
				images[i].SetActive( Page == i );

			// Pages 0 and 1 offer Skip and Next, page 2 only Got It, so Next never moves past page
			// 2.
			if( Page == 0 )
			{
				ButtonSkip.SetActive( true );
				ButtonNext.SetActive( true );
				ButtonGotIt.SetActive( false );
			}
			else if( Page == 1 )
			{
				ButtonSkip.SetActive( true );
				ButtonNext.SetActive( true );
				ButtonGotIt.SetActive( false );
			}
			else if( Page == 2 )
			{
				ButtonSkip.SetActive( false );
				ButtonNext.SetActive( false );
				ButtonGotIt.SetActive( true );
			}
		}

		public void OnButtonSkip( )
		{
			BEAudioManager.SoundPlay( 6 );
			Hide( );
		}
		
		public void OnButtonNext( )
		{
			BEAudioManager.SoundPlay( 6 );
			SetPage( Page + 1 );
		}
		
		public void OnButtonGotIt( )
		{
			BEAudioManager.SoundPlay( 6 );
			Hide( );
		}

		public void ShowAlwaysToggled( bool value )
		{
			BEAudioManager.SoundPlay( 6 );
			// Stored as 100 for on and 0 for off, matching the nonzero check in Start.
			BESetting.ShowInstruction = value ? 100 : 0;
			BESetting.Save( );
		}

		public void Hide( )
		{
			gameObject.SetActive( false );
			SceneGame.isModalShow = false;

			UIInGame.SetActive( true );
			UIOverlay.SetActive( true );
			// Also turns on the scene's info panel, which _Show did not hide.
			SceneGame.instance.goUIInfo.SetActive( true );
		}

		void _Show( )
		{
			UIInGame.SetActive( false );
			UIOverlay.SetActive( false );

			gameObject.transform.localPosition = Vector3.zero;
			gameObject.SetActive( true );
			SceneGame.isModalShow = true;

			SetPage( 0 );

			BETween.scale( Dialog.gameObject, 0.2f, new Vector3( 0.7f, 0.7f, 0.7f ), new Vector3( 1.0f, 1.0f, 1.0f ) ).method = BETweenMethod.easeOutBack;
		}
		
		static public void Show( )
		{
			instance._Show( );
		}
		
	};
}
