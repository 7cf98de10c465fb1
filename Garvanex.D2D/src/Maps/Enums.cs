using System;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Статусы соединения
    /// </summary>
    [Flags]
    public enum ConnectionStatus
    {
        /// <summary>
        /// Без состояний
        /// </summary>
        Default,

        /// <summary>
        /// Было потеряно соединение с сервером
        /// </summary>
        Disconnected = 1 << 0,
    }

    /// <summary>
    /// Типы элементов карты.
    /// </summary>
    public enum MapItemType
    {
        /// <summary>
        /// Фоновое изображение.
        /// </summary>
        Background,
        /// <summary>
        /// Values follow declaration order from Background = 0, so inserting or reordering members
        /// shifts the values of every member after that point.
        /// </summary>
        Camera,
        MapLink,
        UserButton,
        SharedLayout,
        Door,
        Indicator,
        Webpage,
        DataChannel,
        Zone, 
        AccessControlIconItem, 
        /// <summary>
        /// Kept last so the members above keep their implicit values.
        /// </summary>
        ControlPanel
    }

    /// <summary>
    /// Вид рендерера карты.
    /// </summary>
    public enum MapRendererKind
    {
        /// <summary>
        /// Клиентский.
        /// </summary>
        Client,

        /// <summary>
        /// Консольный.
        /// </summary>
        Console,

        /// <summary>
        /// Implicit value 2.
        /// </summary>
        Browser
    }

    /// <summary>
    /// Размещение заголовка.
    /// </summary>
    public enum TitlePlacement
    {
        /// <summary>
        /// По умолчанию.
        /// </summary>
        Default,

        /// <summary>
        /// Снизу.
        /// </summary>
        Bottom,

        /// <summary>
        /// Справа.
        /// </summary>
        Right,

        /// <summary>
        /// Сверху.
        /// </summary>
        Top,

        /// <summary>
        /// Слева.
        /// </summary>
        Left,

        /// <summary>
        /// Без заголовка.
        /// </summary>
        None
    }
}
