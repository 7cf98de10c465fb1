/*
 * Manages the lifetime of Direct2D resources built for one render target. `Initialize` first
 * releases any previous set and then lets the subclass build new resources, which it registers
 * with `Add`. `Release` disposes them in reverse order. `Dispose` releases them once and marks the
 * object as disposed. `Updated` lets a subclass ask the host to repaint.
 */
using System;
using System.Collections.Generic;
using SharpDX.Direct2D1;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый набор ресурсов Direct2D сцены. Ресурсы, зарегистрированные через <see cref="Add"/>, освобождаются при <see cref="Release"/>.
    /// </summary>
    public abstract class Resources : ISceneResources
    {
        /// <summary>
        /// Holds only resources registered through `Add`; they are disposed in reverse order of
        /// registration.
        /// </summary>
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public event EventHandler Updated;

        public void Initialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
        {
            // Re-initializing, for example after a new render target is created, frees the
            // resources bound to the old target first.
            Release();
            OnInitialize(renderTarget, directWriteFactory);
            IsInitialized = true;
        }

        public void Release()
        {
            // Calling `Release` again, or before `Initialize`, does nothing.
            if (!IsInitialized)
                return;

            OnRelease();
            IsInitialized = false;
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;

            Release();
            IsDisposed = true;
        }

        protected void Add(IDisposable resource)
        {
            // A null resource is skipped silently, so subclasses can pass an optional result
            // straight in.
            if (resource != null)
                _disposables.Add(resource);
        }

        /// <summary>
        /// Subclasses create their brushes, formats and similar objects here and pass them to
        /// `Add`.
        /// </summary>
        protected virtual void OnInitialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
        {
        }

        /// <summary>
        /// An override must call the base method, or the registered resources are neither disposed
        /// nor cleared.
        /// </summary>
        protected virtual void OnRelease()
        {
            for (int i = _disposables.Count - 1; i >= 0; i--)
                _disposables[i].Dispose();

            // Clearing the list keeps the next `Release` after re-initialization from disposing
            // the same objects a second time.
            _disposables.Clear();
        }

        /// <summary>
        /// `SceneControl` subscribes to `Updated` and invalidates itself when this is raised.
        /// </summary>
        protected void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
