/*
 * Drives layered Direct2D rendering of a scene. Render opens a draw session and calls RenderPart.
 * RenderPart saves the drawing state, can clip to a sub-rectangle and shift into it, and combines
 * the scene matrix with the target's current transform. It then calls OnClearing, OnRendering and
 * OnSelectedRendering. The last two walk the visible non-debug layers and call the subclass's
 * OnLayerRendering, which draws each item through SafeRender and GetRenderer. The scene's Matrix
 * is restored after the pass, but BaseMatrix and ClientRect stay set.
 */
using System;
using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using System.Windows;
using System.Windows.Media;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D
{
    public abstract class SceneRenderer<TSceneResources, TScene, TLayer>: ISceneRenderer where TSceneResources : ISceneResources where TScene : IScene where TLayer: ILayer
    { 
        /// <summary>
        /// Each rendering pass visits the layers in the order of this list.
        /// </summary>
        private readonly IList<TLayer> _layers;
        protected SceneRenderer(IList<TLayer> layers)
        {
            _layers = layers;
        }

        public void Render(SceneRenderArgs args)
        {
            Render(args.RenderTarget, args.DirectWriteFactory, (TSceneResources)args.Resources, (TScene)args.Scene);
        }

        public void RenderPart(SceneRenderArgs args)
        {
            RenderPart(args.RenderTarget, args.DirectWriteFactory, (TSceneResources)args.Resources, (TScene)args.Scene, args.Bounds);
        }


        /// <summary>
        /// EndDraw runs in the finally block, so the draw session closes even when rendering
        /// throws. A caller that already has a BeginDraw open should call RenderPart directly.
        /// </summary>
        public void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, TSceneResources resources, TScene scene)
        {
            renderTarget.BeginDraw();
            try
            {
                RenderPart(renderTarget, directWriteFactory, resources, scene, null);
            }
            finally
            {
                renderTarget.EndDraw();
            }
        }

        public void RenderPart(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, TSceneResources resources, TScene scene, Rect? bounds)
        {
            using (var factory = renderTarget.Factory) 
            using (var stateBlock = new DrawingStateBlock(factory))
            {
                // The state is restored in the finally block below, so the transform set later in
                // this method does not last beyond this call.
                renderTarget.SaveDrawingState(stateBlock);
                try
                {
                    if (bounds != null)
                    {
                        renderTarget.PushAxisAlignedClip(bounds.Value.ToRectangleF(), AntialiasMode.PerPrimitive);
                    }
                    var e = new RenderingEventArgs<TSceneResources, TScene>(renderTarget, directWriteFactory, resources, scene);
                    // Clearing runs before the null check, so the target is cleared even when
                    // there is no scene.
                    OnClearing(e);
                    if (scene != null)
                    {
                        // The target's transform on entry becomes the outer factor of the combined
                        // transform.
                        scene.BaseMatrix = renderTarget.Transform.ToMatrix();
                        var originalMatrix = scene.Matrix;
                        if (bounds != null)
                        {
                            var m = scene.Matrix;
                            // Example: bounds at (50, 20) shift the scene by 50 and 20 so it draws
                            // inside that region. The original matrix is put back after drawing.
                            m.Translate(bounds.Value.Location.X, bounds.Value.Location.Y);
                            scene.Matrix = m;
                            scene.ClientRect = bounds.Value;
                        }
                        else
                            scene.ClientRect = new Rect(new Size(renderTarget.Size.Width, renderTarget.Size.Height));


                        // The scene matrix is applied first and the base transform after it.
                        var transform = (scene.Matrix * scene.BaseMatrix).ToMatrix3X2();
                        renderTarget.Transform = transform;

                        // The scene clip is pushed after the new transform is set, so Direct2D
                        // applies that transform to it.
                        var sceneClip = GetSceneClip(e);
                        if (sceneClip != null)
                            renderTarget.PushAxisAlignedClip(sceneClip.Value, AntialiasMode.PerPrimitive);

                        OnRendering(e);
                        // Runs after normal rendering, so what it draws lands on top.
                        OnSelectedRendering(e);

                        // Clips are popped in reverse order: the scene clip first, then the bounds
                        // clip.
                        if (sceneClip != null)
                            renderTarget.PopAxisAlignedClip();

                        scene.Matrix = originalMatrix;
                    }

                    if (bounds != null)
                        renderTarget.PopAxisAlignedClip();
                }
                finally
                {
                    renderTarget.RestoreDrawingState(stateBlock);
                }
            }
        }
        protected virtual RectangleF? GetSceneClip(RenderingEventArgs<TSceneResources, TScene> e)
        {
            return null;
        }

        protected virtual void OnClearing(RenderingEventArgs<TSceneResources, TScene> e)
        {
            // Direct2D treats a null colour as transparent black.
            e.RenderTarget.Clear(null);
        }

        protected virtual void OnRendering(RenderingEventArgs<TSceneResources, TScene> e)
        {
            foreach (var layer in _layers)
            {
                if (!layer.IsDebug && layer.IsVisible)
                {
                    var args = new LayerRenderingEventArgs<TSceneResources, TScene, TLayer>(e.RenderTarget, e.DirectWriteFactory, e.Resources, e.Scene, layer, false);
                    OnLayerRendering(args);
                }
            }
        }

        protected virtual void OnSelectedRendering(RenderingEventArgs<TSceneResources, TScene> e)
        {
            foreach (var layer in _layers)
            {
                if (!layer.IsDebug && layer.IsVisible)
                {
                    // Walks the same layers as OnRendering, but with the selected flag set to
                    // true.
                    var args = new LayerRenderingEventArgs<TSceneResources, TScene, TLayer>(e.RenderTarget, e.DirectWriteFactory, e.Resources, e.Scene, layer, true);
                    OnLayerRendering(args);
                }
            }
        }
        /// <summary>
        /// Walks only the visible debug layers, which the other two passes skip.
        /// </summary>
        protected virtual void OnDebugRendering(RenderingEventArgs<TSceneResources, TScene> e)
        {
            foreach (var layer in _layers)
            {
                if (layer.IsDebug && layer.IsVisible)
                {
                    var args = new LayerRenderingEventArgs<TSceneResources, TScene, TLayer>(e.RenderTarget, e.DirectWriteFactory, e.Resources, e.Scene, layer, false);
                    OnLayerRendering(args);
                }
            }
        }
        protected abstract ISceneItemRenderer GetRenderer(ISceneItem item);


        /// <summary>
        /// Items with no renderer are skipped without notice. Each render call runs inside the
        /// using block of the target's DrawingStateBlock.
        /// </summary>
        protected void SafeRender(LayerRenderingEventArgs<TSceneResources, TScene, TLayer> args, ISceneItem item)
        {
            var renderer = GetRenderer(item);
            if (renderer == null)
                return;

            using(args.RenderTarget.DrawingStateBlock())
                renderer.Render(args.RenderTarget, args.DirectWriteFactory, args.Resources, args.Scene, item, args.Layer);
        }

        protected abstract void OnLayerRendering(LayerRenderingEventArgs<TSceneResources, TScene, TLayer> e);
    }

    /// <summary>
    /// A read-only bundle of the target, text factory, resources and scene, handed to each
    /// rendering hook.
    /// </summary>
    public class RenderingEventArgs<TSceneResources, TScene>: EventArgs
        where TSceneResources : ISceneResources
        where TScene : IScene
    {
        public RenderingEventArgs(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, TSceneResources resources, TScene scene)
        {
            Scene = scene;
            RenderTarget = renderTarget;
            DirectWriteFactory = directWriteFactory;
            Resources = resources;
        }

        public SharpDX.DirectWrite.Factory DirectWriteFactory { get; }
        public RenderTarget RenderTarget { get; }
        public TSceneResources Resources { get; }

        public TScene Scene { get; }
    }
}
