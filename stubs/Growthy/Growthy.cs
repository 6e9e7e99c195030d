// Stand-in for the Growthy analytics SDK, not rebuilt: every call is accepted and sends nothing.
namespace Growthy
{
	public static class Growthy
	{
		public enum UserLoginType
		{
			UserLoginTypeGuest,
			UserLoginTypeLine
		}

		public static void initialize(string appId, string configKey) { }
		public static void start() { }
		public static void stop() { }
		public static void setLoginUser(string userId, UserLoginType type) { }
		public static void sendProfile(string profile, bool flush) { }
		public static void trackSequentialEvent(string name, string category) { }
		public static void trackCustomEvent(string value, string type) { }
		public static void flushCustomEvents() { }
		public static void flushPresentReceivedEvents() { }
	}
}
