/*
 * Enumerations for an ad plugin's native-ad label wording, layout gravity, interstitial click
 * types and interstitial show results.
 */
namespace NendUnityPlugin.AD.Native {
	public enum AdvertisingExplicitly {
		PR = 0,
		Sponsored = 1,
		AD = 2,
		Promotion = 3,
	}
}

namespace NendUnityPlugin.Common {
	/// <summary>
	/// Each value is a distinct power of two, so a horizontal and a vertical value can be OR-ed
	/// into one int, for example LEFT|TOP = 3.
	/// </summary>
	public enum Gravity {
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
	}

	public enum NendAdInterstitialClickType {
		DOWNLOAD = 0,
		CLOSE = 1,
		INFORMATION = 2,
	}

	public enum NendAdInterstitialShowResult {
		AD_SHOW_SUCCESS = 0,
		AD_LOAD_INCOMPLETE = 1,
		AD_REQUEST_INCOMPLETE = 2,
		AD_DOWNLOAD_INCOMPLETE = 3,
		AD_FREQUENCY_NOT_RECHABLE = 4,
		AD_SHOW_ALREADY = 5,
		AD_CANNOT_DISPLAY = 6,
	}
}
