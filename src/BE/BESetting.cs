/*
 * Keeps the settings in statics: Awake replaces the defaults with saved PlayerPrefs values, and
 * Save writes them back. BEAudioManager treats a volume of 0 as off.
 */
using System;
using UnityEngine;

namespace BE
{
	public class BESetting : MonoBehaviour
	{
		public static BESetting instance;

		public static int ShowInstruction = 100;
		public static int MusicVolume = 100;
		public static int SoundVolume = 100;
		public static int ActiveSceneID = 0;
		// Stages run in this launch, so the tutorial opens on the launch's first stage only.
		public static int StageRunCount = 0;

		void Awake( )
		{
			instance = this;

			ShowInstruction	= PlayerPrefs.GetInt( "ShowInstruction", 100 );
			MusicVolume		= PlayerPrefs.GetInt( "MusicVolume", 100 );
			SoundVolume		= PlayerPrefs.GetInt( "SoundVolume", 100 );
			ActiveSceneID	= PlayerPrefs.GetInt( "ActiveSceneID", 0 );
		}

		public static void Save( )
		{
			PlayerPrefs.SetInt( "ShowInstruction", ShowInstruction );
			PlayerPrefs.SetInt( "MusicVolume", MusicVolume );
			PlayerPrefs.SetInt( "SoundVolume", SoundVolume );
			PlayerPrefs.SetInt( "ActiveSceneID", ActiveSceneID );
		}

		public static void SetStageStar( int star )
		{
			// Keyed by the active stage, e.g. StageStar1 for stage 1; Save then writes the other
			// settings as well.
			PlayerPrefs.SetInt( "StageStar" + ActiveSceneID, star );
			Save( );
		}

		public void MakeUIInsideScreen( Transform tr )
		{
			Vector3 pos = tr.position;
			// Clamps a UI position into the screen: on a 1280-wide screen, x 1400 becomes 1280 and
			// -5 becomes 0.
			pos.x = Math.Max( 0, Math.Min( Screen.width, pos.x ) );
			pos.y = Math.Max( 0, Math.Min( Screen.height, pos.y ) );
			tr.position = pos;
		}
	};
}
