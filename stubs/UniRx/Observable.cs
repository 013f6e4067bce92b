// Stand-in for UniRx: observables made from delegates and coroutines, SelectMany, Subscribe,
// Disposable, Unit and ScheduledNotifier, on System.IObservable as UniRx uses on .NET 4.x.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	/// <summary>
	/// Unit has no ToString override here, so it prints as UniRx.Unit, while UniRx's Unit prints
	/// "()".
	/// </summary>
	public struct Unit
	{
		public static Unit Default { get { return default(Unit); } }
	}

	public static class Disposable
	{
		public static readonly IDisposable Empty = Create (() => { });
		public static IDisposable Create (Action dispose) { return new AnonymousDisposable (dispose); }

		class AnonymousDisposable : IDisposable
		{
			Action dispose;
			public AnonymousDisposable (Action _dispose) { dispose = _dispose; }

			public void Dispose ()
			{
				dispose?.Invoke ();
				dispose = null;
			}
		}
	}

	class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;
		bool stopped;

		public AnonymousObserver (Action<T> _onNext, Action<Exception> _onError, Action _onCompleted)
		{
			onNext = _onNext;
			onError = _onError;
			onCompleted = _onCompleted;
		}

		public void OnNext (T value)
		{
			if (!stopped)
				onNext (value);
		}

		public void OnError (Exception error)
		{
			if (stopped)
				return;
			stopped = true;
			onError (error);
		}

		public void OnCompleted ()
		{
			if (stopped)
				return;
			stopped = true;
			onCompleted ();
		}
	}

	class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;
		public AnonymousObservable (Func<IObserver<T>, IDisposable> _subscribe) { subscribe = _subscribe; }
		public IDisposable Subscribe (IObserver<T> observer) { return subscribe (observer); }
	}

	public static class Observable
	{
		public static IObservable<T> Create<T> (Func<IObserver<T>, IDisposable> subscribe) { return new AnonymousObservable<T> (subscribe); }

		public static IObservable<Unit> FromCoroutine (Func<IEnumerator> coroutine)
		{
			return FromCoroutine<Unit> (observer => Wrap (coroutine (), observer));
		}

		static IEnumerator Wrap (IEnumerator _coroutine, IObserver<Unit> _observer)
		{
			yield return _coroutine;
			_observer.OnNext (Unit.Default);
			_observer.OnCompleted ();
		}

		// Disposing the subscription stops the coroutine.
		public static IObservable<T> FromCoroutine<T> (Func<IObserver<T>, IEnumerator> coroutine)
		{
			return Create<T> (observer => {
				var running = Engine.StartCoroutine (coroutine (observer));
				return Disposable.Create (() => Engine.StopCoroutine (running));
			});
		}

		public static IObservable<TR> SelectMany<T, TC, TR> (this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector, Func<T, TC, TR> resultSelector)
		{
			return Create<TR> (observer => {
				int open = 1;
				Action completed = () => {
					if (--open == 0)
						observer.OnCompleted ();
				};
				return source.Subscribe (new AnonymousObserver<T> (x => {
					open++;
					collectionSelector (x).Subscribe (new AnonymousObserver<TC> (y => observer.OnNext (resultSelector (x, y)), observer.OnError, completed));
				}, observer.OnError, completed));
			});
		}

		public static IDisposable Subscribe<T> (this IObservable<T> source) { return source.Subscribe (_ => { }); }

		public static IDisposable Subscribe<T> (this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe (onNext, e => { throw e; });
		}

		public static IDisposable Subscribe<T> (this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe (new AnonymousObserver<T> (onNext, onError, () => { }));
		}
	}

	public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>> ();

		public void Report (T value)
		{
			foreach (var observer in observers.ToArray ())
				observer.OnNext (value);
		}

		public IDisposable Subscribe (IObserver<T> observer)
		{
			observers.Add (observer);
			return Disposable.Create (() => observers.Remove (observer));
		}
	}
}
