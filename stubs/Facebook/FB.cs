// Stand-in for the Facebook SDK (Facebook.Unity, a sign-in service): init, log-in and Graph API calls are accepted at once; posts are printed.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult { string Error { get; } }
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get { return null; } }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// Permissions are ignored and log-in always succeeds with no error; the real SDK asks
			// the user, who may refuse or cancel.
			IsLoggedIn = true;
			if (callback != null) callback(new Result());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
		{
			Debug.Log("[Facebook] " + method + " " + query);
			if (callback != null) callback(new Result());
		}
	}
}
