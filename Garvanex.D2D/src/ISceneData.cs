using System;
using System.Windows;

namespace Garvanex.D2D
{
    /// <summary>
    /// Implementers must provide every IScene member as well as the ones below.
    /// </summary>
    public interface ISceneData : IScene, ICloneable
    {
        new Size ClientSize { get; }

        /// <summary>
        /// Кордината и Коэф. масштабирования yслов. x,y,z (z==0.0, если класс Scene учитывает слои)
        /// Коэф. масштабирования равен 0.0, если класс Scene НЕ использует слои
        /// </summary>
        Vector ScaleVector { get; }
        Rect ViewPort { get; }

        IScene GetScene(TimeSpan renderTime);
    }
}
