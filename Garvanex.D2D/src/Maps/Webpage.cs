/*
 * Defines the Webpage map icon item and the renderers that draw DataChannel and Webpage icon items
 * one map layer at a time. A Webpage takes part in the Items, Handles and Text layers. Each
 * renderer's OnRender switches on the layer type: Items goes to the default icon, Handles to the
 * item handle and Text to the default title, and any other layer draws nothing. Compute hands back
 * a fresh copy built by the copy constructor.
 */
using System;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
    public class Webpage : MapIconUiDataItem<WebpageUiData>, ISceneItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Webpage()
        {
            // New items start selectable with their title shown, and the default icon id comes
            // from the DataBrowser image type.
            IsSelectable = true;
            IsTitleVisible = true;
            DefaultIconId = ImageHelpers.GetId(ImageType.DataBrowser);
        }

        /// <summary>
        /// State is copied only through the base copy constructor, since Webpage adds no fields of
        /// its own.
        /// </summary>
        public Webpage(Webpage other)
            : base(other)
        {
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // The layer must be a MapLayer, or this cast throws InvalidCastException. Returns true
            // for Items, Handles and Text, the same three cases the Webpage renderer draws.
            var type = ((MapLayer)layer).LayerType;
            return type == MapLayer.MapLayerType.Items
                   || type == MapLayer.MapLayerType.Handles
                   || type == MapLayer.MapLayerType.Text;
        }

        public override object Clone()
        {
            // MemberwiseClone makes a shallow copy: fields are copied as they are, and any objects
            // they reference are shared with the original.
            return MemberwiseClone();
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            // Each call yields a new Webpage built by the copy constructor from the item's current
            // state.
            return new Webpage(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            // Supplies the WebpageUiProperties wrapper, whose Location property exposes this
            // item's location converted to float X and Y.
            return new WebpageUiProperties(this);
        }
    }

    public class DataChannelRenderer : MapIconItemRenderer
    {
        public DataChannelRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        /// <summary>
        /// sceneItem must be a DataChannel on the Items, Handles and Text layers, or the casts
        /// throw InvalidCastException. Other layer types have no case, so nothing is drawn for
        /// them.
        /// </summary>
        protected override void OnRender(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            MapResources resources,
            IScene scene,
            MapIconItem sceneItem,
            MapLayer enumLayer,
            System.Windows.Media.Matrix itemMatrix)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (DataChannel)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (DataChannel)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Text:
                    DrawDefaultTitle(renderTarget, scene, (DataChannel)sceneItem, resources, itemMatrix);
                    break;
            }
        }

        /// <summary>
        /// Delegates to the base DrawItemHandle with the same item matrix that the icon uses.
        /// </summary>
        private void DrawHandles(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            IScene scene,
            DataChannel item,
            MapResources resources,
            System.Windows.Media.Matrix itemMatrix)
        {
            DrawItemHandle(renderTarget, scene, item, resources, itemMatrix);
        }

        private void DrawItem(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            IScene scene,
            DataChannel item,
            MapResources resources,
            System.Windows.Media.Matrix itemMatrix)
        {
            DrawDefaultIcon(renderTarget, scene, item, resources, itemMatrix);
        }
    }

    public class WebpageRenderer : MapIconItemRenderer
    {
        public WebpageRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        /// <summary>
        /// sceneItem must be a Webpage on the Items, Handles and Text layers, or the casts throw
        /// InvalidCastException. Layers with no case draw nothing.
        /// </summary>
        protected override void OnRender(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            MapResources resources,
            IScene scene,
            MapIconItem sceneItem,
            MapLayer enumLayer,
            System.Windows.Media.Matrix itemMatrix)
        {
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (Webpage)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Webpage)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Text:
                    DrawDefaultTitle(renderTarget, scene, (Webpage)sceneItem, resources, itemMatrix);
                    break;
            }
        }

        private void DrawHandles(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            IScene scene,
            Webpage item,
            MapResources resources,
            System.Windows.Media.Matrix itemMatrix)
        {
            DrawItemHandle(renderTarget, scene, item, resources, itemMatrix);
        }

        private void DrawItem(
            SharpDX.Direct2D1.RenderTarget renderTarget,
            IScene scene,
            Webpage item,
            MapResources resources,
            System.Windows.Media.Matrix itemMatrix)
        {
            DrawDefaultIcon(renderTarget, scene, item, resources, itemMatrix);
        }
    }
}
