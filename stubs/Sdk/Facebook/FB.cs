// Stands in for the Facebook SDK for Unity (Facebook.Unity): FB, its delegates, AccessToken and the
// result interfaces. No Facebook service is reached. The SDK is signed out until a test (or host)
// sets a local account with SetLocalAccount; the Graph API then answers /me/friends and
// /<id>/picture from that account, and with an error while signed out. Every callback comes on a
// later frame (UnityEngine.Host.Later), never from inside the call.

using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod
	{
		GET,
	}

	public interface IResult
	{
		string Error { get; }

		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult
	{
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	internal class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }

		public string RawResult { get; set; }

		public Texture2D Texture { get; set; }

		public static Result Fail(string message)
		{
			return new Result { Error = message, RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } }) };
		}
	}

	public static class FB
	{
		private static AccessToken s_account;
		private static readonly List<KeyValuePair<string, string>> s_friends = new List<KeyValuePair<string, string>>();
		private static readonly Dictionary<string, Texture2D> s_pictures = new Dictionary<string, Texture2D>();
		private static int s_requestCount;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		// Host API (not part of the SDK): a fresh local account (no friends, pictures or requests yet),
		// signed in; with a null userId, none (signed out).
		public static void SetLocalAccount(string userId, string token)
		{
			s_account = userId == null ? null : new AccessToken(token, userId);
			AccessToken.CurrentAccessToken = s_account;
			s_friends.Clear();
			s_pictures.Clear();
			s_requestCount = 0;
		}

		// Host API: a friend of the local account (id, name) and the profile picture of a user id.
		public static void AddLocalFriend(string id, string name)
		{
			s_friends.Add(new KeyValuePair<string, string>(id, name));
		}

		public static void SetLocalPicture(string id, Texture2D picture)
		{
			s_pictures[id] = picture;
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			Host.Later(delegate
			{
				IsInitialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void ActivateApp()
		{
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Host.Later(delegate
			{
				AccessToken.CurrentAccessToken = s_account;
				Result result = s_account != null ? new Result { RawResult = "{}" } : Result.Fail("No account is signed in");
				if (callback != null)
				{
					callback(result);
				}
			});
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Result result = Graph(query);
			Reply(callback, result);
		}

		// The callback gets the result on a later frame.
		private static void Reply<T>(FacebookDelegate<T> callback, T result)
		{
			Host.Later(delegate
			{
				if (callback != null)
				{
					callback(result);
				}
			});
		}

		private static Result Graph(string query)
		{
			if (!IsLoggedIn)
			{
				return Result.Fail("Not signed in");
			}

			string path = query.Split('?')[0];
			if (path == "/me/friends")
			{
				List<object> data = new List<object>();
				foreach (KeyValuePair<string, string> friend in s_friends)
				{
					data.Add(new Dictionary<string, string> { { "id", friend.Key }, { "name", friend.Value } });
				}

				return new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "data", data } }) };
			}

			if (path.EndsWith("/picture"))
			{
				string id = path.Substring(1, path.Length - "/picture".Length - 1);
				Texture2D picture;
				if (s_pictures.TryGetValue(id == "me" ? s_account.UserId : id, out picture))
				{
					return new Result { RawResult = string.Empty, Texture = picture };
				}

				return Result.Fail("No picture for " + id);
			}

			return Result.Fail("Unsupported query " + query);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Result result = IsLoggedIn
				? new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "request", (++s_requestCount).ToString() } }) }
				: Result.Fail("Not signed in");
			Reply(callback, result);
		}
	}
}
