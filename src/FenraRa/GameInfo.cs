/*
 * Compile-time settings for app identity, feature switches, store links and Android push, read
 * through the static class without any instance.
 */
namespace FenraRa
{
	public static class GameInfo
	{
		public const string ApplicationId = "YOUR_APPLICATION_ID";
		public const string ChannelId = "YOUR_CHANNEL_ID";
		/// <summary>
		/// These are const, so each value is copied into every assembly that reads it, and a change
		/// takes effect there only after those assemblies are rebuilt.
		/// </summary>
		public const bool UseSCC = false;
		public const bool UseRanking = true;
		public const bool UsePresent = false;
		public const bool UsePush = true;
		public const string BundleId = "com.example.YOUR_APPLICATION_ID";
		public const string IosMarketAppLink = "itms-app://itunes.apple.com/app/idYOUR_STORE_APP_ID";
		public const string IosMarketBrowserLink = "https://itunes.apple.com/en/app/idYOUR_STORE_APP_ID";
		public const bool IosEnableAppController = true;
		public const string AndroidMarketAppLink = "market://details?id=com.example.YOUR_APPLICATION_ID";
		public const string AndroidMarketBrowserLink = "https://play.google.com/store/apps/details?id=com.example.YOUR_APPLICATION_ID";
		public const string AndroidPushTitle = "[ChatApp]PokoPoko";
		/// <summary>
		/// Holds a number as a string, so any caller that needs it as a number must parse it.
		/// </summary>
		public const string AndroidCacheHitTime = "5000";
		public const string AndroidWelcomeViewClass = "com.lantezo.ixvitec.login.WelcomeViewActivity";
		public const bool AndroidUsePushSample = true;
	}
}
