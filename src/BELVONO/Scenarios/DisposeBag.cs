/*
 * Disposes each added item in the order it was added, then empties the list, so a second Dispose
 * does nothing and the bag can be filled again.
 */
using System.Collections.Generic;

namespace BELVONO.Scenarios
{
    /// <summary>
    /// Collects subscriptions so they can be disposed together.
    /// </summary>
    public class DisposeBag : IDisposable
    {
        private List<IDisposable> disposables = new List<IDisposable>();

        public void Add(IDisposable disposable)
        {
            disposables.Add(disposable);
        }

        public void Dispose()
        {
            disposables.ForEach(disposable => disposable.Dispose());
            disposables.Clear();
        }
    }
}
