// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in service on which no account is signed in.
// A login is cancelled and IsLoggedIn stays false; a Graph API call or an app request answers with an
// error. The callbacks are still called, so the game's handling of the answer runs.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public static class FB
	{
		sealed class Result : IGraphResult
		{
			public string Error { get; set; }
			public string RawResult { get; set; }
			public Texture2D Texture { get { return null; } }
		}

		public static bool IsLoggedIn { get; private set; }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
		{
			IsLoggedIn = false;
			callback?.Invoke(new Result { Error = "Login cancelled: no Facebook account is signed in.", RawResult = "{\"cancelled\":true}" });
		}

		public static void LogOut() { IsLoggedIn = false; }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			callback?.Invoke(new Result { Error = "An active access token must be used to query " + query + ": no account is signed in." });
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IResult> callback)
		{
			callback?.Invoke(new Result { Error = "An active access token must be used to send an app request: no account is signed in." });
		}
	}
}

namespace Facebook.Unity.MiniJSON
{
	/// <summary>The SDK's copy of MiniJSON: the same Json.</summary>
	public class Json : global::MiniJSON.Json { }
}

namespace Facebook.MiniJSON
{
	/// <summary>The SDK's older copy of MiniJSON: the same Json.</summary>
	public class Json : global::MiniJSON.Json { }
}
