/*
 * Reports whether a layer is visible and whether it is a debug layer.
 */
namespace Garvanex.D2D
{
    public interface ILayer
    {
        bool IsVisible { get; }
        bool IsDebug { get; }
    }
}
