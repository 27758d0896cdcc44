/*
 * Holds one AudioSource loaded with the music clip in Awake; Start plays the music unless
 * BESetting.MusicVolume is 0, and SoundPlay plays numbered clips once through the static instance,
 * unless SoundVolume is 0.
 */
using UnityEngine;

namespace BE
{
	public class BEAudioManager : MonoBehaviour
	{
		public static BEAudioManager instance;

		AudioSource audioSource;

		void Awake( )
		{
			instance = this;
			audioSource = gameObject.AddComponent<AudioSource>( );
			audioSource.clip = Resources.Load<AudioClip>( "Sound/Music" );
		}

		void Start( )
		{
			if( BESetting.MusicVolume != 0 )
				MusicPlay( );
		}

		public static void SoundPlay( int id )
		{
			if( BESetting.SoundVolume != 0 )
				instance.audioSource.PlayOneShot( Resources.Load<AudioClip>( "Sound/" + id ) );
		}

		public void MusicPlay( )
		{
			audioSource.Play( );
		}

		public void MusicStop( )
		{
			audioSource.Stop( );
		}
	};
}
