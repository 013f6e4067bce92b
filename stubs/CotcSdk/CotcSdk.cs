// Stand-in for Clan of the Cloud's CotcSdk (a licence server): it refuses every batch (serial) request as a failed HTTP request; it never succeeds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace CotcSdk
{
	public class CotcGameObject : MonoBehaviour
	{
		Cloud cloud;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public Promise<Cloud> GetCloud()
		{
			Promise<Cloud> promise = new Promise<Cloud>();
			promise.Resolve(cloud ?? (cloud = new Cloud()));
			return promise;
		}
	}

	public delegate void HttpRequestFailedHandler(HttpRequestFailedEventArgs e);

	public class Cloud
	{
		public HttpRequestFailedHandler HttpRequestFailedHandler { get; set; }

		public Game Game { get; private set; }

		public Cloud()
		{
			Game = new Game(this);
		}
	}

	public class Game
	{
		public GameBatches Batches { get; private set; }

		internal Game(Cloud cloud)
		{
			Batches = new GameBatches(cloud);
		}
	}

	public class GameBatches
	{
		readonly Cloud cloud;

		internal GameBatches(Cloud cloud)
		{
			this.cloud = cloud;
		}

		// The request is refused one frame later; the failed-request handler may retry (refused again) or abort.
		public Promise<Bundle> Run(string batchName, Bundle batchParams = null)
		{
			Promise<Bundle> promise = new Promise<Bundle>();
			HttpRequestFailedEventArgs args = new HttpRequestFailedEventArgs(cloud, promise, batchName);
			Engine.StartCoroutine(args.FailIn(0f));
			return promise;
		}
	}

	public class HttpRequestFailedEventArgs
	{
		readonly Cloud cloud;
		readonly Promise<Bundle> promise;
		readonly string batchName;

		public object UserData;

		internal HttpRequestFailedEventArgs(Cloud cloud, Promise<Bundle> promise, string batchName)
		{
			this.cloud = cloud;
			this.promise = promise;
			this.batchName = batchName;
		}

		internal IEnumerator FailIn(float seconds)
		{
			if (seconds > 0f) yield return new WaitForSeconds(seconds);
			else yield return null;
			if (cloud.HttpRequestFailedHandler != null) cloud.HttpRequestFailedHandler(this);
			else Abort();
		}

		public void RetryIn(int milliseconds)
		{
			Engine.StartCoroutine(FailIn(milliseconds / 1000f));
		}

		public void Abort()
		{
			promise.Reject(new CotcException("HTTP request failed: licence server refused the request for batch " + batchName));
		}
	}

	public class CotcException : Exception
	{
		public CotcException(string message) : base(message) { }
	}

	public class ExceptionEventArgs : EventArgs
	{
		public Exception Exception { get; private set; }

		public ExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}
	}

	public static class Promise
	{
		public static event EventHandler<ExceptionEventArgs> UnhandledException;

		internal static void RaiseUnhandled(Exception exception)
		{
			if (UnhandledException != null) UnhandledException(null, new ExceptionEventArgs(exception));
		}
	}

	public class Promise<T>
	{
		enum State { Pending, Resolved, Rejected }

		State state;
		T value;
		Exception exception;
		bool handled, done;
		readonly List<Action<T>> onResolved = new List<Action<T>>();
		readonly List<Action<Exception>> onRejected = new List<Action<Exception>>();

		public void Resolve(T result)
		{
			if (state != State.Pending) return;
			state = State.Resolved;
			value = result;
			foreach (Action<T> action in onResolved) action(value);
		}

		public void Reject(Exception ex)
		{
			if (state != State.Pending) return;
			state = State.Rejected;
			exception = ex;
			foreach (Action<Exception> action in onRejected) action(exception);
			if (done && !handled) Promise.RaiseUnhandled(exception);
		}

		public Promise<T> Then(Action<T> onResolve)
		{
			if (state == State.Resolved) onResolve(value);
			else if (state == State.Pending) onResolved.Add(onResolve);
			return this;
		}

		public Promise<T> Catch(Action<Exception> onReject)
		{
			handled = true;
			if (state == State.Rejected) onReject(exception);
			else if (state == State.Pending) onRejected.Add(onReject);
			return this;
		}

		public void Done(Action<T> onResolve)
		{
			Then(onResolve);
			Done();
		}

		public void Done()
		{
			done = true;
			if (state == State.Rejected && !handled) Promise.RaiseUnhandled(exception);
		}
	}

	public class Bundle
	{
		object value;

		public static Bundle CreateObject()
		{
			return new Bundle { value = new Dictionary<string, Bundle>() };
		}

		/// <summary>
		/// This stub's indexer can only set; the real Bundle can also read values by key.
		/// </summary>
		public Bundle this[string key] {
			set { ((Dictionary<string, Bundle>)this.value)[key] = value; }
		}

		public static implicit operator Bundle(string s) { return new Bundle { value = s }; }

		object Plain()
		{
			Dictionary<string, Bundle> d = value as Dictionary<string, Bundle>;
			return d == null ? value : d.ToDictionary(kv => kv.Key, kv => kv.Value == null ? null : kv.Value.Plain());
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(Plain());
		}
	}
}
