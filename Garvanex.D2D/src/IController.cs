/*
 * Controller contract: client rectangle, scene data, a Lock call returning an IDisposable, update
 * requests and an Updated event.
 */
using Garvanex.Infrastructure.Ui;
using System;
using System.Windows;

namespace Garvanex.D2D
{
    public interface IController
    {
        Rect ClientRect { get; set; }
        ISceneData Data { get; }

        IDisposable Lock();
        void RequestUpdate();

        event EventHandler Updated;
    }
}
