// Stands in for the Xiaomi/Unity Distribution login service (UnityEngine.Store). No service is
// reached. Initialize succeeds; Login fails (signed out) unless a test's own SetLocalAccount call
// set an account. Every listener callback comes on a later frame (UnityEngine.Host.Later), so a
// listener that logs in again from OnLoginFailed does not recurse.

namespace UnityEngine.Store
{
	public class AppInfo
	{
		public string appId { get; set; }

		public string appKey { get; set; }

		public string clientId { get; set; }

		public string clientKey { get; set; }

		public bool debug { get; set; }
	}

	public class UserInfo
	{
		public UserInfo(string userId, string channel)
		{
			this.userId = userId;
			this.channel = channel;
		}

		public string userId { get; private set; }

		public string channel { get; private set; }
	}

	public interface ILoginListener
	{
		void OnInitialized();

		void OnInitializeFailed(string message);

		void OnLogin(UserInfo userInfo);

		void OnLoginFailed(string message);
	}

	public static class StoreService
	{
		private static bool s_initialized;
		private static UserInfo s_account;

		// Host API (not part of the SDK): the local account that a login gets (null: none, so every
		// login fails).
		public static void SetLocalAccount(string userId, string channel)
		{
			s_account = userId == null ? null : new UserInfo(userId, channel);
		}

		// Host API: the service starts over, not initialized, without an account.
		public static void HostReset()
		{
			s_initialized = false;
			s_account = null;
		}

		public static void Initialize(AppInfo appInfo, ILoginListener listener)
		{
			Host.Later(delegate
			{
				s_initialized = true;
				listener.OnInitialized();
			});
		}

		public static void Login(ILoginListener listener)
		{
			Host.Later(delegate
			{
				if (!s_initialized)
				{
					listener.OnLoginFailed("Not initialized");
				}
				else if (s_account == null)
				{
					listener.OnLoginFailed("Not signed in");
				}
				else
				{
					listener.OnLogin(s_account);
				}
			});
		}
	}
}
