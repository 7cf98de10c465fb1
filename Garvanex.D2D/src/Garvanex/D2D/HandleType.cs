/*
 * Defines a fixed set of editing handle kinds as shared static instances. The class overrides no
 * equality members, so handles compare by reference. A separately constructed `HandleType` matches
 * none of these fields.
 */
namespace Garvanex.D2D
{
    /// <summary>
    /// Тип маркера (ручки) редактирования элемента. Экземпляры сравниваются по ссылке.
    /// </summary>
    public class HandleType
    {
        /// <summary>
        /// `None` is the default `ActiveHandle` of `SceneItem` and the value it returns to after a
        /// move ends or after a null handle is passed in.
        /// </summary>
        public static readonly HandleType None = new HandleType();
        public static readonly HandleType ResizeN = new HandleType();
        public static readonly HandleType ResizeNe = new HandleType();
        public static readonly HandleType ResizeE = new HandleType();
        public static readonly HandleType ResizeSe = new HandleType();
        public static readonly HandleType ResizeS = new HandleType();
        public static readonly HandleType ResizeSw = new HandleType();
        public static readonly HandleType ResizeW = new HandleType();
        public static readonly HandleType ResizeNw = new HandleType();
        public static readonly HandleType RadiusAngle = new HandleType();
        public static readonly HandleType ViewAngle1 = new HandleType();
        public static readonly HandleType ViewAngle2 = new HandleType();
    }
}
