// Stand-in for UniRx's operators and Observable.EveryUpdate, handing on to System.Reactive; EveryUpdate runs on the frame loop (Host.Ticked).
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        static readonly List<Action> frameListeners = new List<Action>();

        static Observable()
        {
            Host.Ticked += () =>
            {
                foreach (var listener in frameListeners.ToArray())
                {
                    try
                    {
                        listener();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            };
            Host.Resetting += frameListeners.Clear;
        }

        /// <summary>Emits 0, 1, 2... once a frame from the frame after subscribing; a reset of the host ends it, as the scene's dispatcher goes.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                long count = 0;
                Action listener = null;
                listener = () =>
                {
                    if (frameListeners.Contains(listener))
                        observer.OnNext(count++);
                };
                frameListeners.Add(listener);
                return () => frameListeners.Remove(listener);
            });
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Rx.Merge(sources);

        /// <summary>Pairs the n-th values of all sources into one list each.</summary>
        public static IObservable<IList<T>> Zip<T>(this IEnumerable<IObservable<T>> sources) => Rx.Zip(sources);

        /// <summary>Ignores the values and emits one Unit when the source completes; errors pass on.</summary>
        public static IObservable<Unit> AsSingleUnitObservable<T>(this IObservable<T> source)
        {
            return Rx.Create<Unit>(observer => System.ObservableExtensions.Subscribe(source, _ => { }, observer.OnError, () =>
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
            => System.ObservableExtensions.Subscribe(source, onNext);
    }
}
