/*
 * A computed drawable item that reports its visibility, status flags and whether it draws on a
 * given layer.
 */
namespace Garvanex.D2D
{
    public interface ISceneItem
    {
        bool IsDrawableOnLayer(ILayer layer);

        bool IsVisible { get; }
        ItemStatuses Status { get; }
    }
}
