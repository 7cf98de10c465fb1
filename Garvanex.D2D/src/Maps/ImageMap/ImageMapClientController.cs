/*
 * Keeps the pan and zoom state of an image map client in an ImageMapData, reading and changing it
 * only under Lock(). Zoom is stored as an absolute value clamped between MinZoom (1) and MaxZoom
 * (100). The Ptz setter turns a relative center and a 0..1 zoom into absolute values, and
 * ActualPtz turns them back. Every change ends with RequestUpdate so the view redraws.
 */
using System.Windows;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapClientController : MapClientController<ImageMapData>
    {
        public ImageMapClientController()
        {
        	// Starts with empty map data and a 320x240 client until a real size is assigned.
        	SetData(new ImageMapData());
            ClientSize = new Size(320, 240);
        }

        public double MaxZoom
        {
            get { return 100; }
        }

        public double MinZoom
        {
            get { return 1; }
        }

        public override PtzData ActualPtz
        {
            get
            {
                using (Lock())
                {
                    // Maps the stored absolute zoom back to 0..1, e.g. 50.5 gives (50.5 - 1) / 99
                    // = 0.5.
                    var zoom = ToRelative(_data.RelativeZoom, MinZoom, MaxZoom);
                    return new PtzData(_data.Center.ToRelative(_data.Size), zoom);
                }
            }
        }

        public override PtzData Ptz
        {
            get
            {
                using (Lock())
                {
                    // Returns the value last passed to the setter unchanged, while ActualPtz gives
                    // the clamped state derived from the data.
                    return _data.Ptz;
                }
            }
            set
            {
                using (Lock())
                {
                    var center = new Point(value.X, value.Y).ToAbsolute(_data.Size);
                    // A relative zoom of 0.5 becomes 1 + 99 * 0.5 = 50.5, and the bounds check
                    // then keeps values outside 0..1 inside 1..100.
                    var zoom = ToAbsolute(value.Zoom, MinZoom, MaxZoom);
                    Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom);
                    _data.RelativeZoom = zoom;
                    _data.Center = center;
                    // Keeps the requested value as given, so Ptz can differ from ActualPtz when
                    // the zoom was clamped.
                    _data.Ptz = value;
                    RequestUpdate();
                }
            }
        }

        public override void Reset()
        {
            using (Lock())
            {
                // Zoom 1 is MinZoom, the most zoomed-out view.
                SetZoom(1);
                Center();
                RequestUpdate();
            }
        }

        public override void SetZoom(double zoom)
        {
            using (Lock())
            {
                Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom);
                _data.RelativeZoom = zoom;
                RequestUpdate();
            }
        }

        public override void ZoomIn()
        {
            using (Lock())
            {
                // SetZoom takes the lock again while it is held here; the bounds check stops
                // growth at 100, e.g. 95 * 1.1 becomes 100.
                SetZoom(_data.RelativeZoom * 1.1f);
            }
        }

        public override void ZoomOut()
        {
            using (Lock())
            {
                // A zoom of 10 becomes about 9.09, and values below 1 are held at MinZoom.
                SetZoom(_data.RelativeZoom / 1.1f);
            }
        }

        private void Center()
        {
            using (Lock())
            {
                var center = _data.Bounds.Center();
                // Keeps the viewport size and moves its origin so its center matches the bounds
                // center; with a center of (160, 120) and a 100x50 viewport the origin becomes
                // (110, 95).
                _data.ViewPort = new Rect(
                    center.X - _data.ViewPort.Width / 2,
                    center.Y - _data.ViewPort.Height / 2,
                    _data.ViewPort.Width,
                    _data.ViewPort.Height);
                RequestUpdate();
            }
        }

        private void EnsureZoom()
        {
            var zoom = _data.RelativeZoom;
            // Returns early without locking or redrawing when Helpers.CheckBounds returns true;
            // otherwise the adjusted value is written back.
            if (Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom))
            {
                return;
            }

            using (Lock())
            {
                _data.RelativeZoom = zoom;
                RequestUpdate();
            }
        }

        private static double ToAbsolute(double value, double min, double max) =>
            min + (max - min) * value;

        private static double ToRelative(double value, double min, double max) =>
            (value - min) / (max - min);
    }
}
