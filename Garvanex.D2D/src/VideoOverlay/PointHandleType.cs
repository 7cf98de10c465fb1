/*
 * A handle tied to one vertex by index, and valid unless a creator clears IsValid.
 */
namespace Garvanex.D2D.VideoOverlay
{
    public class PointHandleType : HandleType
    {
        public PointHandleType()
        {
            IsValid = true;
        }
        public int PointIndex { get; set; }
        public bool IsValid { get; set; }
    }
}
