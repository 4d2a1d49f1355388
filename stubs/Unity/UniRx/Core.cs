// Stand-in for UniRx's core types (Unit, CancellationToken, observers, disposables and the
// frame-time timers behind Observable.Interval), written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();

        public bool Equals(Unit other) => true;
        public override string ToString() => "()";
    }

    public struct CancellationToken
    {
        readonly Disposer source;

        internal CancellationToken(Disposer source)
        {
            this.source = source;
        }

        public bool IsCancellationRequested => source != null && source.IsDisposed;
    }

    /// <summary>A disposable that runs an action once and disposes an inner disposable set later.</summary>
    internal sealed class Disposer : IDisposable
    {
        Action action;
        IDisposable inner;

        public Disposer(Action action = null)
        {
            this.action = action;
        }

        public bool IsDisposed { get; private set; }

        public void Set(IDisposable disposable)
        {
            if (IsDisposed) disposable?.Dispose();
            else inner = disposable;
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Action a = action;
            IDisposable d = inner;
            action = null;
            inner = null;
            a?.Invoke();
            d?.Dispose();
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    /// <summary>Forwards values until the sequence ends; nothing after OnError or OnCompleted.</summary>
    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped) onNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            onError(error);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            onCompleted();
        }
    }

    /// <summary>Interval timers, ticked once per engine frame on frame time.</summary>
    internal static class Timers
    {
        sealed class Timer
        {
            public double period, next;
            public long count;
            public Action<long> tick;
        }

        static readonly List<Timer> active = new List<Timer>();

        internal static bool Any => active.Count > 0;

        internal static IDisposable Start(double period, Action<long> tick)
        {
            var timer = new Timer { period = period, next = Time.now + period, tick = tick };
            active.Add(timer);
            return new Disposer(() => active.Remove(timer));
        }

        internal static void Tick()
        {
            foreach (Timer t in active.ToArray())
            {
                while (active.Contains(t) && Time.now + 1e-6 >= t.next)
                {
                    t.next += Math.Max(t.period, Time.Step);
                    long n = t.count++;
                    try
                    {
                        t.tick(n);
                    }
                    catch (Exception e)
                    {
                        Engine.Report(e);
                        active.Remove(t);
                    }
                }
            }
        }

        internal static void Clear() => active.Clear();
    }
}
