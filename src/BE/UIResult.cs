/*
 * End-of-stage dialog. On success it shows an ad, lays out Menu, Retry and Next, hides Next when
 * no next scene exists, rates the stage with 1 to 3 stars from remaining life, saves the rating
 * and animates the earned stars. On failure it shows "GameOver" with Menu and Retry and an ad.
 * Retry and Next go through LoadLevel, which saves ActiveSceneID before loading.
 */
using UnityEngine;
using System;

namespace BE
{
	public class UIResult : MonoBehaviour
	{
		static UIResult instance;

		public UnityEngine.UI.Text title;
		public UnityEngine.UI.Image[] stars;

		public GameObject ButtonMenu;
		public GameObject ButtonRetry;
		public GameObject ButtonNext;

		public UnityEngine.UI.Image Dialog;

		bool bSuccess		= false;


		void Awake( )
		{
			instance = this;
			
            gameObject.SetActive( false );
        }

		public void OnButtonMenu( )
		{
			BEAudioManager.SoundPlay( 6 );
			Application.LoadLevel( "Stage" );
		}

		public void OnButtonRetry( )
		{
			BEAudioManager.SoundPlay( 6 );
			Int32 sceneID = BESetting.ActiveSceneID;
			LoadLevel( sceneID );
		}
	
		public void OnButtonNext( )
		{
			BEAudioManager.SoundPlay( 6 );
			Int32 nextSceneID = BESetting.ActiveSceneID + 1;
			LoadLevel( nextSceneID );
		}

		void LoadLevel( int id )
		{
			// Does nothing when TDDatabase has no scene for id, leaving the dialog open.
			SceneType scene = TDDatabase.GetScene( id );
			
			if( scene != null ) {
				BESetting.ActiveSceneID = id;
				BESetting.Save( );
				
				TDDatabase.LoadScene( id );
			}
		}

		void _Show( bool success )
		{
			// Every star starts transparent; only earned ones are faded in below.
			for( int i = 0; i < stars.Length; ++i )
				stars[i].color = new Color( 1, 1, 1, 0 );

			bSuccess = success;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.SetActive( true );
			SceneGame.isModalShow = true;
			BETween.scale( Dialog.gameObject, 0.2f, new Vector3( 0.7f, 0.7f, 0.7f ), new Vector3( 1.0f, 1.0f, 1.0f ) ).method = BETweenMethod.easeOutBack;

			if( bSuccess )
			{
				// A video ad is shown when one is available, otherwise an interstitial.
				if (Heyzap.HZVideoAd.IsAvailable())
				{
					Heyzap.HZVideoAd.Show();
				} else
				{
					Heyzap.HZInterstitialAd.Show();
				}
				title.text = "Success!!!";
				
				ButtonMenu.transform.localPosition	= new Vector3( -150, -110, 0 );
				ButtonRetry.transform.localPosition = new Vector3( 0, -110, 0 );
				ButtonNext.transform.localPosition	= new Vector3( 150, -110, 0 );

				{
                    Int32 nextSceneID = BESetting.ActiveSceneID + 1;
                    SceneType scene = TDDatabase.GetScene( nextSceneID );
                    ButtonNext.SetActive( scene != null );
				}
				
				// Full life gives 3 stars, below 2 gives 1, anything else 2: with LifeStart 20,
				// ending at 20 gives 3, at 1 gives 1 and at 10 gives 2.
				int star = 0;
				int life = ( int )SceneGame.Life.Target( );
				
				if( life == SceneGame.instance.LifeStart )
				{
					star = 3;
				}
				else if( life < 2 )
				{
					star = 1;
				}
				else
				{
					star = 2;
				}
				
				BESetting.SetStageStar( star );
				
				// Earned stars appear 0.4 seconds apart starting at 0.8, so three stars start at
				// 0.8, 1.2 and 1.6 seconds.
				float delay = 0.8f;
				
				for( int i = 0; i < stars.Length; ++i )
				{
					if( i >= star )
						continue;
					
					BETween t;
					
					t = BETween.scale( stars[i].gameObject, 0.2f, new Vector3( 0.7f, 0.7f, 0.7f ), new Vector3( 1.0f, 1.0f, 1.0f ) );
					t.method = BETweenMethod.easeOut;
					t.delay = delay;
					
					t = BETween.alpha( stars[i].gameObject, 0.01f, 1.0f );
					t.delay = delay;
					
					delay += 0.4f;
				}
			}
			else
			{
				title.text = "GameOver";

				// Only Menu and Retry are shown, centred at -75 and 75.
				ButtonMenu.transform.localPosition	= new Vector3( -75, -110, 0 );
				ButtonRetry.transform.localPosition = new Vector3( 75, -110, 0 );
				ButtonNext.transform.localPosition	= new Vector3( 150, -110, 0 );
				ButtonNext.SetActive( false );
				if (Heyzap.HZVideoAd.IsAvailable())
				{
					Heyzap.HZVideoAd.Show();
				} else
				{
					Heyzap.HZInterstitialAd.Show();
				}
			}
		}
	
		static public void Show( bool success )
		{
			instance._Show( success );
		}
	};
}
