/*
 * Hosts a scene controller, renderer and resources and paints the controller's current scene with
 * Direct2D. `SetController` takes ownership of the three objects, subscribes to their `Updated`
 * events and sizes the controller to the client area. Each `OnPaint` lazily creates the factories
 * and window render target, locks the controller, takes a scene for the elapsed time, initializes
 * resources if needed and renders. Changes to the controller or resources, including from other
 * threads, lead to `Invalidate`. On the result code `RecreateTargetResult`, the target and
 * resources are dropped and rebuilt on the next paint.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using SharpDX;
using SharpDX.Direct2D1;
using Factory = SharpDX.Direct2D1.Factory;

namespace Garvanex.D2D
{
    /// <summary>
    /// Элемент управления WinForms, в котором контроллер сцены получает события мыши и клавиатуры,
    /// а его сцена рисуется рендерером в оконную цель отрисовки Direct2D.
    /// Где Direct2D нет, элемент закрашивает только фон, а контроллер по-прежнему получает ввод.
    /// </summary>
    public class SceneControl : Control
    {
        /// <summary>
        /// A SharpDX exception with this result code during painting makes the control discard its
        /// render target and try again.
        /// </summary>
        private const int RecreateTargetResult = unchecked((int)0x8899000C);

        /// <summary>
        /// Runs from construction. Its elapsed time is passed to `GetScene` as the render time on
        /// every paint.
        /// </summary>
        private readonly Stopwatch _renderClock = Stopwatch.StartNew();
        private IController _controller;
        private ISceneRenderer _renderer;
        private ISceneResources _resources;
        private Factory _factory;
        private SharpDX.DirectWrite.Factory _directWriteFactory;
        private WindowRenderTarget _renderTarget;
        /// <summary>
        /// Set once a `DllNotFoundException` occurs and never reset, so later paints skip creating
        /// a target and only clear to `BackColor`.
        /// </summary>
        private bool _noDirect2D;

        public SceneControl()
        {
            // With `AllPaintingInWmPaint`, `UserPaint` and `Opaque`, WinForms does not erase the
            // background, so `OnPaint` must cover the whole area. `Selectable` lets `Focus` give
            // the control keyboard input.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.Selectable, true);
            // The controller is built on this source, which is how it receives this control's
            // mouse and keyboard events.
            UiEventSource = new WfUiEventSource(this);
        }

        /// <summary>
        /// Источник событий этого элемента для создания контроллера.
        /// </summary>
        public IUiEventSource UiEventSource { get; }

        /// <summary>
        /// Создаёт контроллер, рендерер и ресурсы фабрики и показывает их сцену.
        /// </summary>
        public IController SetFactory(IFactory factory)
        {
            var controller = factory.CreateController(UiEventSource);
            // The controller is created before the renderer and resources. All three are handed to
            // `SetController`, which owns and later disposes them.
            SetController(controller, factory.CreateRenderer(), factory.CreateResources());
            return controller;
        }

        /// <summary>
        /// Показывает сцену контроллера, созданного на <see cref="UiEventSource"/>. Элемент становится их владельцем.
        /// </summary>
        public void SetController(IController controller, ISceneRenderer renderer, ISceneResources resources)
        {
            // A previous controller and its resources are unsubscribed and disposed before the new
            // ones are stored.
            ReleaseScene();

            _controller = controller;
            _renderer = renderer;
            _resources = resources;

            _controller.Updated += Controller_Updated;
            // Both events route to the same handler, so a change in either one repaints the
            // control.
            _resources.Updated += Controller_Updated;
            // `SetClientRect` requires `_controller` to be set, so it runs only after the
            // assignments above.
            SetClientRect();
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicking takes focus so that keys then reach the controller.
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // A minimized or collapsed control can have a zero client size; the pixel size is kept
            // at least 1×1.
            _renderTarget?.Resize(new Size2(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)));

            if (_controller != null)
                SetClientRect();

            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a controller, or without Direct2D, the paint still fills the area, because
            // the `Opaque` style disables background erasing.
            if (_controller == null || !EnsureRenderTarget())
            {
                e.Graphics.Clear(BackColor);
                return;
            }

            try
            {
                // The lock is held across both getting the scene and rendering it, so the
                // controller's data is not changed in between.
                using (_controller.Lock())
                {
                    var scene = _controller.Data.GetScene(_renderClock.Elapsed);

                    // Resources are built against the current target on the first paint after a
                    // target is created or released, because `ReleaseTarget` releases them as
                    // well.
                    if (!_resources.IsInitialized)
                    {
                        _resources.Initialize(_renderTarget, _directWriteFactory);
                        // Плитки геокарты рисуются из кэша загрузчика её контроллера; освобождение ресурсов эту связь снимает.
                        if (_resources is MapResources map)
                            map.SlippyMapData = (_controller as GeoMapClientController)?.OsmData ?? (_controller as GeoMapMapEditorController)?.OsmData;
                    }

                    // `Bounds` is left unset, so the renderer draws the whole target.
                    _renderer.Render(new SceneRenderArgs
                    {
                        RenderTarget = _renderTarget,
                        DirectWriteFactory = _directWriteFactory,
                        Resources = _resources,
                        Scene = scene,
                    });
                }
            }
            catch (SharpDXException ex) when (ex.ResultCode.Code == RecreateTargetResult)
            {
                // The resources are released together with the target because they were created
                // from it. `Invalidate` then triggers a paint that recreates both.
                ReleaseTarget();
                Invalidate();
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The target is bound to the window handle, so it cannot outlive it; a new handle gets
            // a new target on the next paint.
            ReleaseTarget();
            base.OnHandleDestroyed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The scene is released first; the factories are disposed last because the target was
            // created from the Direct2D factory.
            if (disposing)
            {
                ReleaseScene();
                ReleaseTarget();
                _directWriteFactory?.Dispose();
                _factory?.Dispose();
                _directWriteFactory = null;
                _factory = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Контроллер занимает весь элемент; карта видна в нём целиком.
        /// </summary>
        private void SetClientRect()
        {
            // The rectangle is in client pixels starting at (0,0). For example, a 640×480 control
            // gives (0,0,640,480).
            var rect = new Rect(0, 0, ClientSize.Width, ClientSize.Height);
            _controller.ClientRect = rect;
            if (_controller is IMapClientController map)
                map.ClipRect = rect;
        }

        /// <summary>
        /// Returns true when a usable render target exists, creating it if needed, and false once
        /// Direct2D is known to be unavailable.
        /// </summary>
        private bool EnsureRenderTarget()
        {
            if (_renderTarget != null)
                return true;
            if (_noDirect2D)
                return false;

            try
            {
                // The factories are created once and kept when the target is recreated; only
                // `Dispose` frees them.
                if (_factory == null)
                {
                    _factory = new Factory();
                    _directWriteFactory = new SharpDX.DirectWrite.Factory();
                }

                // The target is bound to this control's window handle and sized to its client
                // area, with the same 1-pixel minimum as in `OnResize`.
                _renderTarget = new WindowRenderTarget(_factory, new RenderTargetProperties(), new HwndRenderTargetProperties
                {
                    Hwnd = Handle,
                    PixelSize = new Size2(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)),
                    PresentOptions = PresentOptions.None,
                });
                // Сцена считается в пикселях окна, как и координаты мыши.
                _renderTarget.DotsPerInch = new Size2F(96, 96);

                return true;
            }
            catch (DllNotFoundException)
            {
                // Direct2D есть только в Windows.
                _noDirect2D = true;
                // Returning false sends `OnPaint` down the path that only clears to `BackColor`.
                return false;
            }
        }

        /// <summary>
        /// Safe to call repeatedly: both fields may already be null, and the target is reset to
        /// null so `EnsureRenderTarget` builds a new one.
        /// </summary>
        private void ReleaseTarget()
        {
            _resources?.Release();
            _renderTarget?.Dispose();
            _renderTarget = null;
        }

        private void ReleaseScene()
        {
            // `_resources` is accessed without a null check below; it is set in the same call as
            // `_controller`.
            if (_controller == null)
                return;

            _controller.Updated -= Controller_Updated;
            _resources.Updated -= Controller_Updated;
            // The control owns these objects: the resources are disposed, and so is the controller
            // if it implements `IDisposable`.
            _resources.Dispose();
            (_controller as IDisposable)?.Dispose();
            _controller = null;
            _renderer = null;
            _resources = null;
        }

        private void Controller_Updated(object sender, EventArgs e)
        {
            // Events arriving after disposal are ignored.
            if (IsDisposed)
                return;

            // Events raised on another thread are posted to the UI thread, because `Invalidate`
            // must run there.
            if (InvokeRequired)
                BeginInvoke((Action)Invalidate);
            else
                Invalidate();
        }
    }
}
