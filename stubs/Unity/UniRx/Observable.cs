// Stand-in for UniRx's Observable factories and operators (FromCoroutine, Interval, Where,
// Select, First) and its Subscribe / AddTo / OnClickAsObservable extensions, written for this project.
using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>Runs the routine as an engine-level coroutine on Subscribe; disposing cancels it.</summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            return new AnonymousObservable<T>(observer =>
            {
                UnityEngine.Coroutine running = null;
                var subscription = new Disposer(() => { if (running != null) Coroutines.Stop(running); });
                var guarded = new AnonymousObserver<T>(
                    x => { if (!subscription.IsDisposed) observer.OnNext(x); },
                    e => { if (!subscription.IsDisposed) observer.OnError(e); },
                    () => { if (!subscription.IsDisposed) observer.OnCompleted(); });
                running = Coroutines.Start(coroutine(guarded, new CancellationToken(subscription)), null);
                if (subscription.IsDisposed) Coroutines.Stop(running);
                return subscription;
            });
        }

        /// <summary>Emits one Unit and completes when the coroutine ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine<Unit>((observer, token) => RunThenSignal(coroutine(), observer, token));
        }

        static IEnumerator RunThenSignal(IEnumerator routine, IObserver<Unit> observer, CancellationToken token)
        {
            yield return routine;
            if (token.IsCancellationRequested) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        /// <summary>0, 1, 2, ... once per period of frame time while subscribed.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new AnonymousObservable<long>(observer => Timers.Start(period.TotalSeconds, observer.OnNext));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // A predicate that throws propagates out of OnNext to whoever pushed the value.
            // UniRx's Where catches the exception, passes it to the observer's OnError and
            // disposes the subscription.
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                x => { if (predicate(x)) observer.OnNext(x); }, observer.OnError, observer.OnCompleted)));
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            // A selector that throws propagates out of OnNext in the same way. UniRx's Select
            // catches the exception, sends it to OnError and ends the subscription.
            return new AnonymousObservable<TResult>(observer => source.Subscribe(new AnonymousObserver<T>(
                x => observer.OnNext(selector(x)), observer.OnError, observer.OnCompleted)));
        }

        /// <summary>The first value, then completion; the source is disposed at once.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(observer =>
            {
                var upstream = new Disposer();
                bool done = false;
                upstream.Set(source.Subscribe(new AnonymousObserver<T>(
                    x =>
                    {
                        if (done) return;
                        done = true;
                        upstream.Dispose();
                        observer.OnNext(x);
                        observer.OnCompleted();
                    },
                    observer.OnError,
                    () => { if (!done) observer.OnError(new InvalidOperationException("sequence is empty")); })));
                return upstream;
            });
        }
    }

    public static class ObservableExtensions
    {
        static void Rethrow(Exception e) => ExceptionDispatchInfo.Throw(e);

        static void Nothing() { }

        /// <summary>Without an error handler an error is thrown, and so logged by the engine.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, Rethrow, Nothing));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposed when the object is destroyed (at once when it already is).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) disposable.Dispose();
            else gameObject.disposeOnDestroy.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(gameObjectComponent.gameObject);
        }
    }

    public static class UnityUIComponentExtensions
    {
        /// <summary>A Unit per click: a runtime onClick listener while subscribed.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new AnonymousObservable<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return new Disposer(() => button.onClick.RemoveListener(listener));
            });
        }
    }
}
