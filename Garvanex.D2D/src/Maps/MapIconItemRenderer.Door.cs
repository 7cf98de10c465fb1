/*
 * Draws door items on three layers: the door and lock icons on Items, the handle on Handles and
 * the default title on Text. The door and lock icons are picked from status bits, and a pending
 * warning recolors both with the resource warn color.
 */
using System.Windows.Media;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.Maps
{
    public class DoorRenderer : MapIconItemRenderer
    {
        public DoorRenderer(MapRenderer mapRenderer)
            : base(mapRenderer)
        {
        }

        protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene, MapIconItem sceneItem, MapLayer enumLayer, Matrix itemMatrix)
        {
            // Other layer types draw nothing; the cast assumes the item is a Door.
            switch (enumLayer.LayerType)
            {
                case MapLayer.MapLayerType.Items:
                    DrawItem(renderTarget, scene, (Door)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Handles:
                    DrawHandles(renderTarget, scene, (Door)sceneItem, resources, itemMatrix);
                    break;

                case MapLayer.MapLayerType.Text:
                    DrawDefaultTitle(renderTarget, scene, (Door)sceneItem, resources, itemMatrix);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene, Door item, MapResources resources, Matrix itemMatrix)
        {
            DrawItemHandle(renderTarget, scene, item, resources, itemMatrix);
        }

        private void DrawItem(RenderTarget renderTarget, IScene scene, Door item, MapResources resources, Matrix itemTransform)
        {
            var fieldName = item.AccessControlItemStatusValue;

            // Any WarnEndTime value, whatever its time, switches both icons to the warn color.
            var state = item.WarnEndTime.HasValue
                              ? BitmapState.Warn
                              : BitmapState.Regular;

            // Drawing door
            var unlockInfo = fieldName.IsBitSet(AccessControlStatusBitIndexes.DoorClosed)
                                 ? item.BitmapInfo2
                                 : fieldName.IsBitSet(AccessControlStatusBitIndexes.DoorOpened)
                                       ? item.BitmapInfo1
                                       : item.BitmapInfo5;

            var renderUnlockInfo = GetRenderBitmapInfo(unlockInfo, state, resources);
            DrawIcon(renderUnlockInfo, renderTarget, scene, item, resources, itemTransform);

            // Drawing lock
            var lockInfo = fieldName.IsBitSet(AccessControlStatusBitIndexes.DoorLocked)
                               ? item.BitmapInfo3
                               : fieldName.IsBitSet(AccessControlStatusBitIndexes.DoorUnlocked)
                                     ? item.BitmapInfo4
                                     : item.BitmapInfo6;

            var renderLockInfo = GetRenderBitmapInfo(lockInfo, state, resources);

            var lockBitmap = resources.GetBitmap(renderLockInfo.Id, renderTarget);

            // Without a lock bitmap only the door icon is drawn.
            if (lockBitmap == null)
            {
                return;
            }

            var iconCenter = Matrix.Identity;
            // Offsets the lock by half its width to the right and one and a half heights up, e.g.
            // a 16x16 bitmap moves by (8, -24).
            iconCenter.Translate(.5 * lockBitmap.Size.Width, -1.5 * lockBitmap.Size.Height);
            var itemScale = GetIconScaleTransform(scene, item);
            // The offset is applied first, then the icon scale, then the item transform, so the
            // offset grows with the icon scale.
            var drawMatrix = iconCenter * itemScale * itemTransform;
            renderTarget.Transform = drawMatrix.ToMatrix3X2();
            renderTarget.RenderBitmapWithOutline(lockBitmap, renderLockInfo.Color, item.IconOutlineColor);
        }

        /// <summary>
        /// Keeps the bitmap id and changes only the color, which is the warn color in the Warn
        /// state.
        /// </summary>
        private static BitmapInfo GetRenderBitmapInfo(BitmapInfo bitmapInfo, BitmapState state, MapResources resources)
        {
            var renderColor = state == BitmapState.Warn ? resources.WarnColor : bitmapInfo.Color;
            return new BitmapInfo(bitmapInfo.Id, renderColor);
        }
    }
}
