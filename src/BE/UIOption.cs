/*
 * Pause options dialog. Show opens it and sets the time scale to 0, and the music and sound
 * toggles store 0 or 100 in BESetting and save at once. Continue or Escape restores
 * SceneGame.Speed and clears the modal flag, and Menu loads the "Stage" scene. Awake sets the
 * static instance and hides the object.
 */
using UnityEngine;

namespace BE
{
	public class UIOption : MonoBehaviour
	{
		static UIOption instance;
		public UnityEngine.UI.Toggle uiMusicToggle;
		public UnityEngine.UI.Toggle uiSoundToggle;

		public UnityEngine.UI.Image Dialog;
		
		// Use this for initialization
		void Awake( )
		{
			instance = this;
			
			gameObject.SetActive( false );
		}


		
		// Update is called once per frame
		void Update( )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
				OnButtonContinue( );
		}

		void OnEnable( )
		{
			// A toggle that is on means muted, so it mirrors a volume of 0.
			uiMusicToggle.isOn = BESetting.MusicVolume == 0;
			uiSoundToggle.isOn = BESetting.SoundVolume == 0;
		}

		public void MusicToggled( bool value )
		{
			BEAudioManager.SoundPlay( 6 );

			BESetting.MusicVolume = value ? 0 : 100;
			BESetting.Save( );

			// Music starts or stops right away; the sound toggle only saves its setting.
			if( value )
				BEAudioManager.instance.MusicStop( );
			else
				BEAudioManager.instance.MusicPlay( );
		}
		
		public void SoundToggled( bool value )
		{
			BEAudioManager.SoundPlay( 6 );

			BESetting.SoundVolume = value ? 0 : 100;
			BESetting.Save( );	
		}

		public void OnButtonMenu( )
		{
			BEAudioManager.SoundPlay( 6 );
			// The pause set in _Show would carry over into the loaded scene.
			Time.timeScale = 1;
			Application.LoadLevel( "Stage" );
		}
		
		public void OnButtonContinue( )
		{
			BEAudioManager.SoundPlay( 6 );
			// Restores the game's own speed, not 1, so a sped-up game resumes at that speed.
			Time.timeScale = SceneGame.Speed;
			gameObject.SetActive( false );
			SceneGame.isModalShow = false;
		}
		
		void _Show( )
		{
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.SetActive( true );
			SceneGame.isModalShow = true;
			BETween.scale( Dialog.gameObject, 0.2f, new Vector3( 0.7f, 0.7f, 0.7f ), new Vector3( 1.0f, 1.0f, 1.0f ) ).method = BETweenMethod.easeOutBack;
			Time.timeScale = 0;
		}
		
		static public void Show( )
		{
			instance._Show( );
		}
		
	};
}
