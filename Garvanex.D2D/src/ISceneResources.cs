/*
 * Disposable drawing resources, set up by Initialize from a Direct2D render target and DirectWrite
 * factory, that can be released and report their initialized and disposed state.
 */
using System;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    public interface ISceneResources : IDisposable
    {
        bool IsDisposed { get; }
        bool IsInitialized { get; }

        /// <summary>
        /// Factory here is the DirectWrite factory, per the alias above.
        /// </summary>
        void Initialize(RenderTarget renderTarget, Factory directWriteFactory);

        void Release();

        /// <summary>
        /// Вызывается когда нужно обновить ресурсы очистить их
        /// </summary>
        event EventHandler Updated;
    }
}
