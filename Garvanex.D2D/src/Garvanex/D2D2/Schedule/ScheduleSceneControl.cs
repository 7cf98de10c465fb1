/*
 * Hosts a Schedule scene in a WinForms control where a left-button drag selects a range of cells
 * and the release paints it with Scene.ColorId. Handlers attached on the first render carry the
 * drag in _mode and the two anchor points. A press starts the drag unless a SelectionStart
 * subscriber cancels, each move recomputes Scene.SelectionRange with GetRange, and the release
 * applies the value and raises DataUpdated. Escape abandons an active drag, and leaving the
 * control clears the anchors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.D2D;
using Garvanex.Infrastructure.Annotations;
using SharpDX;

namespace Garvanex.D2D2.Schedule;

public class ScheduleSceneControl : SceneControl
{
    /// <summary>
    /// Select only between an uncancelled left press and the next left release or Escape.
    /// </summary>
    private Mode _mode;
    /// <summary>
    /// Both anchors are in scene coordinates, already passed through TransformClientPoint.
    /// </summary>
    private Vector2? _selectionStart;
    private Vector2? _selectionEnd;

    public ScheduleSceneControl()
    {
        Scene = new Schedule();

        // Input handlers are attached only when the first render happens, so mouse and key input
        // before then is not handled.
        FirstRender += ScheduleSceneControl_FirstRender;
    }

    public new Schedule Scene
    {
        get => (Schedule)base.Scene;
        set => base.Scene = value;
    }

    public int ExtraDays
    {
        get => Scene.ExtraDays;
        set
        {
            Scene.ExtraDays = value;
            // DataUpdated is raised and the control repainted on every set, even when the value is
            // unchanged.
            OnDataUpdated();
            Invalidate();
        }
    }

    public System.Drawing.Color SelectionColor { get; set; }

    public event EventHandler DataUpdated;

    public override Size GetPreferredSize(Size proposedSize)
    {
        // proposedSize is ignored and the scene's own size drives layout, which is why the first
        // render asks the parent to lay out again.
        return Scene.Size.ToSize();
    }

    public event EventHandler<SelectionEventArgs> SelectionCompleted;
    public event EventHandler<CancelEventArgs> SelectionStart;

    protected virtual void OnDataUpdated()
    {
        DataUpdated?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnSelectionCompleted(SelectionEventArgs e)
    {
        SelectionCompleted?.Invoke(this, e);
    }

    protected virtual void OnSelectionStart(CancelEventArgs args)
    {
        SelectionStart?.Invoke(this, args);
    }

    private void ScheduleSceneControl_FirstRender(object sender, EventArgs e)
    {
        MouseMove += ScheduleSceneControl_MouseMove;
        MouseLeave += ScheduleSceneControl_MouseLeave;
        MouseDown += ScheduleSceneControl_MouseDown;
        MouseUp += ScheduleSceneControl_MouseUp;

        KeyDown += ScheduleSceneControl_KeyDown;

        Parent.PerformLayout(this, "Size");
    }

    private void ScheduleSceneControl_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Escape)
        {
            return;
        }

        if (_mode != Mode.Select)
        {
            return;
        }

        _mode = Mode.None;
        Scene.SelectionRange = null;

        Invalidate();
    }

    private void ScheduleSceneControl_MouseDown(object sender, MouseEventArgs e)
    {
        // Any button takes focus, so a later Escape reaches the KeyDown handler.
        Focus();

        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        var clientPoint = Scene.TransformClientPoint(e.Location.ToVector2());

        Scene.MousePoint = clientPoint;
        Scene.MouseCell = Scene.GetCell(clientPoint);

        // If a subscriber cancels, MousePoint and MouseCell stay updated but no drag starts.
        var args = new CancelEventArgs();
        OnSelectionStart(args);
        if (args.Cancel)
        {
            return;
        }

        _selectionStart = clientPoint;
        _selectionEnd = clientPoint;
        _mode = Mode.Select;
        // Capture keeps mouse events arriving while the drag moves outside the control.
        Capture = true;

        // A press alone yields a range from a single point, with start and end equal.
        Scene.SelectionRange = Scene.GetRange(_selectionStart.Value, _selectionEnd.Value);

        Invalidate();
    }

    private void ScheduleSceneControl_MouseLeave(object sender, EventArgs e)
    {
        // _mode is left unchanged, so a later release finds no anchors, computes no range and
        // applies nothing.
        Scene.MousePoint = null;
        Scene.SelectionRange = null;
        _selectionStart = null;
        _selectionEnd = null;

        Invalidate();
    }

    private void ScheduleSceneControl_MouseMove(object sender, MouseEventArgs e)
    {
        var screenLocation = Cursor.Position;
        var clientLocation = PointToClient(screenLocation);
        var clientPoint = Scene.TransformClientPoint(clientLocation.ToVector2());
        Scene.MousePoint = clientPoint;
        // MouseCell becomes null when the point lies outside every cell.
        Scene.MouseCell = Scene.GetCell(clientPoint, out var cell) ? cell : null;

        if (_selectionStart.HasValue && _mode == Mode.Select)
        {
            _selectionEnd = clientPoint;
            Scene.SelectionRange = Scene.GetRange(_selectionStart.Value, _selectionEnd.Value);
        }

        Invalidate();
    }

    private void ScheduleSceneControl_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        if (_mode != Mode.Select)
        {
            return;
        }

        Capture = false;
        _mode = Mode.None;

        var point = Scene.TransformClientPoint(e.Location.ToVector2());
        // The end anchor is the point last stored by MouseMove or MouseDown, not the release
        // location. If MouseLeave cleared MousePoint, it is null and the range is not recomputed.
        _selectionEnd = Scene.MousePoint;
        Scene.MousePoint = point;
        Scene.MouseCell = Scene.GetCell(point);

        if (_selectionStart.HasValue && _selectionEnd.HasValue)
        {
            Scene.SelectionRange = Scene.GetRange(_selectionStart.Value, _selectionEnd.Value);
        }

        // Nothing is written unless both a range and a chosen color id are present.
        if (Scene.SelectionRange != null && Scene.ColorId.HasValue)
        {
            Scene.ApplyValue(Scene.ColorId.Value);
            OnDataUpdated();
        }

        // The range is cleared after every completed drag, whether or not a value was applied.
        Scene.SelectionRange = null;

        Invalidate();
    }

    private enum Mode
    {
        None,
        Select,
    }

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class SelectionEventArgs : EventArgs
    {
        public Range Range;
    }
}
