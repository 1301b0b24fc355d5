/*
 * Callback contract for ad events, each reported as an ad type, an event name and a parameter
 * string.
 */
namespace admob {
internal interface IAdmobListener {
	void onAdmobEvent(string adtype, string eventName, string paramString);
}
}
