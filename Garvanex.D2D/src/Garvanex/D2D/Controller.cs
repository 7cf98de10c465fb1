/*
 * Guards the scene data with a reentrant monitor and batches notifications. Each Lock raises a
 * depth counter, and RequestUpdate only sets a flag. Unlock raises Updated once, after the
 * outermost lock has been released. Dispose runs OnDispose only on its first call.
 */
using System;
using System.Threading;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый контроллер сцены. <see cref="Lock"/> реентерабелен; событие <see cref="Updated"/> вызывается один раз
    /// при выходе из самой внешней блокировки, если внутри был вызван <see cref="RequestUpdate"/>.
    /// </summary>
    public abstract class Controller<TData> : IDisposable
        where TData : class, ISceneData
    {
        private readonly object _sync = new object();
        private int _lockCount;
        private bool _updateRequested;

        protected TData _data;

        public TData Data
        {
            get
            {
                using (Lock())
                    return _data;
            }
        }

        public bool IsDisposed { get; private set; }

        public event EventHandler Updated;

        public IDisposable Lock()
        {
            Monitor.Enter(_sync);
            _lockCount++;
            // Unlock is handed to the returned disposer, so every Lock must be paired with
            // disposing its result, usually through using.
            return new HelpersD2D.Disposer(Unlock);
        }

        public void RequestUpdate()
        {
            using (Lock())
                _updateRequested = true;
        }

        public void Dispose()
        {
            using (Lock())
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                OnDispose();
            }
        }

        protected virtual void OnDispose()
        {
        }

        private void Unlock()
        {
            bool raise = false;
            // Example: Lock, Lock, RequestUpdate, Unlock leaves the depth at 1 with the flag set.
            // The second Unlock brings the depth to 0, clears the flag and raises.
            if (--_lockCount == 0 && _updateRequested)
            {
                _updateRequested = false;
                raise = !IsDisposed;
            }

            // The monitor is left before Updated is raised, so handlers run without the lock.
            // After disposal the flag is still cleared but nothing is raised.
            Monitor.Exit(_sync);

            if (raise)
                Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
