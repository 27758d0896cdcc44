// Stand-in for the Heyzap ad SDK: no ad network. Fetch makes one video wait, and each ad shown is
// reported to the engine stand-in.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 1;
		internal static bool started;

		public static void Start( string publisherId, int flags )
		{
			started = true;
		}
	}

	public class HZVideoAd
	{
		static bool available;

		public static void Fetch( )
		{
			available = HeyzapAds.started;
		}

		public static bool IsAvailable( )
		{
			return available;
		}

		public static void Show( )
		{
			if( available )
				Engine.Report( "ad video" );
			available = false;
		}
	}

	public class HZInterstitialAd
	{
		public static void Show( )
		{
			if( HeyzapAds.started )
				Engine.Report( "ad interstitial" );
		}
	}
}
