	/*
	 * Quit-confirmation dialog: Show opens it with a scale tween and sets the modal flag, OK quits
	 * the application, and Cancel or Escape closes it and clears the flag. Start sets the static
	 * instance and hides the object, so Show works only after that Start has run.
	 */
	using UnityEngine;

	namespace BE
	{

		public class UIMessage : MonoBehaviour
		{
			static UIMessage instance;

			// Use this for initialization
			void Start( )
			{
				instance = this;

				gameObject.SetActive( false );
			}

			public UnityEngine.UI.Image Dialog;
	
			// Update is called once per frame
			void Update( )
			{
				// Update runs only on an active object, so Escape closes the dialog only while it
				// is shown.
				if( Input.GetKeyDown( KeyCode.Escape ) )
					Hide( );
			}

			public void OnButtonOk( )
			{
				BEAudioManager.SoundPlay( 6 );
				Application.Quit( );
			}

			public void OnButtonCancel( )
			{
				BEAudioManager.SoundPlay( 6 );
				gameObject.SetActive( false );
				SceneGame.isModalShow = false;
			}

			public void Hide( )
			{
				gameObject.SetActive( false );
				SceneGame.isModalShow = false;
			}

			void _Show( )
			{
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.SetActive( true );
				SceneGame.isModalShow = true;
				BETween.scale( Dialog.gameObject, 0.2f, new Vector3( 0.7f, 0.7f, 0.7f ), new Vector3( 1.0f, 1.0f, 1.0f ) ).method = BETweenMethod.easeOutBack;
			}
		
			static public void Show( )
			{
				instance._Show( );
			}
	
		};
	}
