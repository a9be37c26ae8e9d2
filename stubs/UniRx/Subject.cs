// Stand-in for UniRx's Subject and Unit, handing on to System.Reactive.
using System;
using RxSubject = System.Reactive.Subjects;

namespace UniRx
{
    [Serializable]
    public readonly struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    /// <summary>
    /// Unlike UniRx's Subject, this one cannot be completed or errored.
    /// </summary>
    public sealed class Subject<T> : IObservable<T>
    {
        readonly RxSubject.Subject<T> inner = new RxSubject.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }
}
