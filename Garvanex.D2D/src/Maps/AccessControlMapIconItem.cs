/*
 * Defines a selectable, titled map icon whose image comes from DefaultImageType. For each render,
 * Compute returns a new instance built by the copy constructor, while Clone gives a shallow
 * member-wise copy. XML persistence goes through the generic base and its UI data type, and
 * CreateUiProperties supplies the property-grid view.
 */
using Garvanex.Infrastructure;
using SharpDX.Direct2D1;
using System;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps
{
    public class AccessControlMapIconItem : MapIconUiDataItem<AccessControlMapIconItemUiData>, ISceneItem
    {

        /// <summary>
        /// This field is static and mutable, and the parameterless constructor reads it, so a
        /// change affects only items created afterwards. The new modifier hides the base member of
        /// the same name.
        /// </summary>
        public static new ImageType DefaultImageType = ImageType.AccessControlMap;

        public AccessControlMapIconItem()
        {
	        IsTitleVisible = true;
            IsSelectable = true;
            DefaultIconId = ImageHelpers.GetId(DefaultImageType);
        }

        public AccessControlMapIconItem(AccessControlMapIconItem other) : base(other)
        {

        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // The cast throws InvalidCastException for any ILayer that is not a MapLayer.
            var enumLayer = (MapLayer)layer;
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                case MapLayer.MapLayerType.Handles:
                case MapLayer.MapLayerType.Text:
                    return true;
            }

            return false;
        }

      public override object Clone()
      {
        return MemberwiseClone();
      }

      public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
      {
        return new AccessControlMapIconItem(this);
      }

      protected override IUiProperties CreateUiProperties()
      {
       return new AccessControlMapIconItemUiProperties(this);
      }
    }
}
