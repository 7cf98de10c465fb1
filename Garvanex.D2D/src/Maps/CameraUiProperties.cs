/*
 * Exposes a camera's settings to a property grid through the Category and DisplayName attributes.
 * Setters write straight to the owning Camera. Rotation angle, location and radius are read-only
 * here because they follow from the radius vector and the position.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
    public class CameraUiProperties : UiProperties<Camera>
    {
        public CameraUiProperties(Camera owner)
            : base(owner)
        {
        }

        [Category("Appearance")]
        [DisplayName("Rotation angle")]
        public float Angle
        {
            get { return (float) Owner.Angle; }
        }

        [Category("Appearance")]
        [DisplayName("Rotate image")]
        public bool IsIconRotatable
        {
            get { return Owner.IsIconRotatable; }
            set { Owner.IsIconRotatable = value; }
        }

        [Category("Appearance")]
        [DisplayName("Show sector")]
        public bool IsSectorVisible
        {
            get { return Owner.IsSectorVisible; }
            set { Owner.IsSectorVisible = value; }
        }

        [Category("Appearance")]
        [DisplayName("Location")]
        public UiPointF Location
        {
            get { return new UiPointF((float) Owner.Location.X, (float) Owner.Location.Y); }
        }

        [Category("Appearance")]
        [DisplayName("Radius")]
        public float Radius
        {
            // Reports the current vector length, the same value the RadiusVector setter caches in
            // _radius.
            get { return (float) Owner.RadiusVector.Length; }
        }

        [Category("Appearance")]
        [DisplayName("View angle")]
        public float ViewAngle
        {
            get { return (float) Owner.ViewAngle; }
            // The value is stored as given, with no reduction to a 0–360 range.
            set { Owner.ViewAngle = value; }
        }
    }
}
