using System;

namespace Garvanex.D2D
{
    /// <summary>
    /// Статусы элемента сцены.
    /// </summary>
    [Flags]
    public enum ItemStatuses
    {
        /// <summary>
        /// Нет статусов.
        /// </summary>
        None = 0,

        /// <summary>
        /// Элемент находится в обычном состоянии.
        /// </summary>
        Active = 1 << 0,

        /// <summary>
        /// Элемент выбран.
        /// </summary>
        Selected = 1 << 1,

        /// <summary>
        /// Мышь находится над элементом.
        /// </summary>
        MouseOver = 1 << 2,

        /// <summary>
        /// Элемент находится в скрытом состоянии.
        /// </summary>
        Hidden = 1 << 3
    }

    public enum BitmapState
    {
        Default = 0,
        /// <summary>
        /// Regular is another name for Default. Both stand for 0, so a switch cannot list both, and
        /// ToString may print either name.
        /// </summary>
        Regular = Default,
        Warn = 1,
    }
}
