/*
 * Lays out and draws a weekly time grid with Direct2D: each day row is split into equal time
 * columns across a 24-hour span, and stored intervals are painted as coloured bands along it. Rows
 * live in a sorted map keyed by row index. Keys 0–6 are the week days, starting from the culture's
 * first day. When ExtraDays is above zero, key 7 is a "Custom days" header row and keys 8 onward
 * are numbered custom days. Each render measures fonts and computes bounds only while IsCalculated
 * is false, then paints in this order: intervals, selection fill, grid and labels, selection
 * border, hovered cell. Hit-testing (GetCell, GetRange) and ApplyValue rely on the bounds, column
 * width and row tops set by that calculation, so they give meaningful results only after a render
 * has run it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvanex.D2D;
using Garvanex.Infrastructure.Bindings;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D2.Schedule
{
    public class Schedule : Scene
    {
        public int? ColorId;
        /// <summary>
        /// Maps a value id to its fill colour; ids not in the map draw as transparent (see
        /// GetColor). Id 0 starts as white.
        /// </summary>
        public Dictionary<int, Color> Colors = new Dictionary<int, Color> {{0, Color.White}};
        public DayOfWeek FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        public Color GridBrushColor = Color.FromRgba(0xffababab);
        public Color GridLightBrushColor = Color.LightGray;
        public float HeaderColumnWidth;
        public Color HeaderColor = Color.FromRgba(0xff777777);
        public float HeaderFontSize;
        public float HeaderRowHeight;
        public float HeadingWidth;
        public bool IsCalculated;
        public Color4 HighlightCellBorderColor = Color.FromRgba(0xff7f00ff);
        public Color HighlightCellColor = Color.BlueViolet;
        public float lineWidth = 1;
        public float RowHeight = 32;
        public Color SelectionBorderColor = Color.FromRgba(0xff7f00ff);
        public Color SelectionColor = Color.FromRgba(0xff7f00ff);

        public string TimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        /// <summary>
        /// Width of one column; Calculate derives the column count as whole steps per day, so the
        /// default 15 minutes gives 96 columns.
        /// </summary>
        public TimeSpan TimeStep;
        /// <summary>
        /// Keyed by row index, so enumeration runs top to bottom; CalculateSize depends on this
        /// order to stack the rows.
        /// </summary>
        private readonly SortedDictionary<int, Row> _rows;
        private int _colCount;
        private float _colWidth;
        /// <summary>
        /// Area holding the time columns: right of the caption column, below the top label band.
        /// </summary>
        private RectangleF _dataBounds;
        private int _extraDays;
        private SharpDX.RectangleF _gridBounds;
        private SharpDX.RectangleF _headerColumnBounds;
        private float _headerFontSizeDpi;
        private SharpDX.RectangleF _headerRowBounds;
        private Cell _mouseCell;
        private Vector2? _mousePoint;
        private Range _range;

        public Schedule()
        {
            TimeStep = new TimeSpan(0, 0, 15, 0);
            HeaderColumnWidth = 200;
            HeaderRowHeight = 60;
            HeadingWidth = 100;
            HeaderFontSize = 9;
            _rows = new SortedDictionary<int, Row>();
            var v = -1;
            for (var i = 0; i < 7; i++)
            {
                // Rotates the week so row 0 is the culture's first day, e.g. with Monday (1)
                // first, row 0 is day 1 and row 6 is (6+1)%7 = 0, Sunday.
                var index = (i + (int) FirstDayOfWeek)%7;
                var row = new Row(++v, index)
                {
                    Caption = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek) index).ToUpper(),
                    Height = RowHeight
                };
                _rows.Add(row.Index, row);
            }
            if (_extraDays > 0)
            {
                var row = new Row(++v, -1)
                {
                    Caption = "Custom days".ToUpper(),
                    Height = HeaderRowHeight
                };
                _rows.Add(row.Index, row);
                for (var index = 0; index < _extraDays; index++)
                {
                    row = new Row(++v, index + 7)
                    {
                        Caption = $"Day {index + 1}".ToUpper(),
                        Height = RowHeight
                    };
                    _rows.Add(row.Index, row);
                }
            }
        }

        /// <summary>
        /// These filters run over the sorted values, so each yields rows in key order.
        /// </summary>
        public IEnumerable<Row> WeekDayRows => _rows.Values.Where(x => x.IsWeekDay);
        public IEnumerable<Row> CustomDayRows => _rows.Values.Where(x => x.IsCustomDay);
        public IEnumerable<Row> DayRows => _rows.Values.Where(x => !x.IsHeader);
        public IEnumerable<Row> HeaderRows => _rows.Values.Where(x => x.IsHeader);
        public Cell MouseCell
        {
            get => _mouseCell;
            set => PropertyChangedNotifier.SetField(ref _mouseCell, value);
        }

        public Vector2? MousePoint
        {
            get => _mousePoint;
            set => PropertyChangedNotifier.SetField(ref _mousePoint, value);
        }

        public Range SelectionRange
        {
            get => _range;
            set => PropertyChangedNotifier.SetField(ref _range, value);
        }

        public int RowCount => _rows.Count;

        public int ExtraDays
        {
            get => _extraDays;
            set
            {
                // SetField returns false when the value is unchanged, and the rows are then left
                // as they are.
                if (!PropertyChangedNotifier.SetField(ref _extraDays, value))
                {
                    return;
                }
                // Seven week days, one row per custom day, plus one header row when there are any,
                // e.g. 3 custom days gives 11 rows (keys 0–10).
                var rowCount = 7 + _extraDays + (_extraDays > 0 ? 1 : 0);
                // Drops rows past the new count; e.g. going from 3 to 1 removes keys 9 and 10, and
                // going to 0 removes the header at 7 as well. ToArray is needed because the map
                // can't be modified while its keys are being enumerated.
                foreach (var i in _rows.Keys.Where(x => x >= rowCount).ToArray())
                {
                    _rows.Remove(i);
                }
                if (_extraDays > 0)
                {
                    // Rows that already exist are kept, so intervals on the surviving custom days
                    // are preserved; only missing keys are created. New rows get no Top until
                    // CalculateSize runs in Calculate.
                    if (!_rows.ContainsKey(7))
                    {
                        var row = new Row(7, -1)
                        {
                            Caption = "Custom days".ToUpper(),
                            Height = HeaderRowHeight
                        };
                        _rows.Add(row.Index, row);
                    }
                    for (var i = 0; i < _extraDays; i++)
                    {
                        if (!_rows.ContainsKey(8 + i))
                        {
                            var row = new Row(8 + i, i + 7)
                            {
                                Caption = $"Day {i + 1}".ToUpper(),
                                Height = RowHeight
                            };
                            _rows.Add(row.Index, row);
                        }
                    }
                }
            }
        }

        public void ApplyValue(int value)
        {
            if (SelectionRange == null)
            {
                return;
            }
            // Walks every row key from StartRow to EndRow inclusive, which can include the header
            // key 7 when a range crosses it. The ?. skips rows whose Intervals is null, and a key
            // missing from the map throws.
            for (var i = SelectionRange.StartRow; i < SelectionRange.EndRow + 1; i++)
            {
                // E.g. a selection over rows 1–3 from 9:00 to 10:30 with value 2 adds that span
                // with value 2 to each of the three rows.
                _rows[i].Intervals?.Add(SelectionRange.Start, SelectionRange.End, value);
            }
        }

        /// <summary>
        /// Clamps the point into the data area first, so a pointer beyond an edge maps to the
        /// nearest edge cell instead of returning nothing.
        /// </summary>
        public bool GetCell(Vector2 point, out Cell cell)
        {
            var p = Garvanex.D2D.Helpers.Clamp(point, _dataBounds.TopLeft, _dataBounds.BottomRight);
            cell = GetCell(p);
            return cell != null;
        }

        public Cell GetCell(Vector2 point)
        {
            if (!_dataBounds.Contains(point))
            {
                return null;
            }
            // Column is the x offset divided by column width, e.g. 25 px into a grid of 10 px
            // columns gives column 2. The clamp below keeps a point on the right edge, where the
            // division reaches _colCount, inside the last column.
            var col = (int) ((point - _dataBounds.Location).X/_colWidth);
            if (col < 0)
            {
                col = 0;
            }
            if (col > _colCount - 1)
            {
                col = _colCount - 1;
            }
            // Picks the last day row whose top is above the point. A point inside a header row
            // therefore resolves to the day row before it. A point exactly on the first row's top
            // edge matches nothing, and the method then returns null.
            var row = DayRows.LastOrDefault(x => x.Top < point.Y);
            if (row == null)
            {
                return null;
            }
            // Cell times come from the column, e.g. column 2 with 15-minute steps spans 0:30–0:45.
            // The rectangle uses the row's own top and height.
            var cell = new Cell(col, row.Index, new TimeSpan(col*TimeStep.Ticks), new TimeSpan((col + 1)*TimeStep.Ticks),
                new SharpDX.RectangleF(_dataBounds.Left + _colWidth*col, row.Top, _colWidth, row.Height));
            return cell;
        }

        /// <summary>
        /// An iterator: the row lookup and overlap tests happen lazily as the caller enumerates.
        /// The probe interval's value 0 is not used when matching, only its span.
        /// </summary>
        public IEnumerable<Interval<TimeSpan, int>> GetIntervals(Cell cell)
        {
            var selection = new Interval<TimeSpan, int>(cell.Start, cell.End, 0);
            var row = _rows[cell.Row];
            foreach (var i in row.Intervals)
            {
                if (selection.Overlaps(i))
                {
                    yield return i;
                }
            }
        }

        public Range GetRange(Vector2 point1, Vector2 point2)
        {
            // Builds a rectangle from the two drag points and keeps only the part inside the data
            // area, so a drag starting outside the grid still selects the cells it crosses.
            var r1 = point1.GetRectangleF(point2);
            var r = _dataBounds.GetIntersection(r1);
            if (r.IsEmpty)
            {
                return null;
            }
            // The corner points of the clipped rectangle pick the first and last cells; either can
            // still be null, e.g. on the first row's top edge.
            var c1 = GetCell(r.TopLeft);
            var c2 = GetCell(r.BottomRight);
            if (c1 == null || c2 == null)
            {
                return null;
            }
            return new Range(c1, c2);
        }

        public void Reset()
        {
            foreach (var row in DayRows)
            {
                // Only day rows are reset; header rows are skipped.
                row.Intervals.Reset();
            }
        }

        protected override void OnRender(RenderTarget renderTarget, Cache cache)
        {
            var args = new RenderEventArgs(renderTarget, cache);
            renderTarget.Transform = Transform;
            renderTarget.Clear(BackColor);
            // Layout values below are recomputed on each render until IsCalculated is set.
            if (!IsCalculated)
            {
                Calculate(args);
            }
            // Intervals and the selection fill are painted first so the grid lines drawn next stay
            // visible over them. The borders come last so nothing covers them.
            DrawIntervals(args);
            DrawRange(args);
            DrawTable(args);
            DrawRangeSelection(args);
            DrawSelection(args);
        }

        private void Calculate(RenderEventArgs args)
        {
            // The header font size is measured first; the heading width and top-band height that
            // CalculateSize uses depend on it.
            _headerFontSizeDpi = GetFontSizeDpi(HeaderFontSize, args.Cache.Direct2D1Factory);
            var w = 0f;
            using (
                var hourFormat = new TextFormat(
                    args.Cache.DirectWriteFactory,
                    "Segoe UI", FontWeight.Regular, FontStyle.Normal,
                    _headerFontSizeDpi)
                {
                    TextAlignment = TextAlignment.Center,
                    ParagraphAlignment = ParagraphAlignment.Center,
                    WordWrapping = WordWrapping.NoWrap
                })
            {
                // Measures a noon time string in the current culture's short format. Every top
                // label is drawn in a box of that width plus 10, and the top band is its height
                // plus 10.
                using (var textLayout = new TextLayout(args.Cache.DirectWriteFactory,
                    new DateTime(1, 1, 1, 12, 0, 0).ToShortTimeString().ToUpper(), hourFormat, ClientSize.Width/2f, 50))
                {
                    HeadingWidth = textLayout.Metrics.WidthIncludingTrailingWhitespace + 10;
                    HeaderRowHeight = textLayout.Metrics.Height + 10;
                }
            }
            CalculateSize();
            foreach (var row in _rows.Values)
            {
                if (row.IsHeader)
                {
                    continue;
                }
                // Finds the widest day-row caption; header rows are skipped because their captions
                // span the full width instead.
                using (
                    var yearFormat = new TextFormat(
                        args.Cache.DirectWriteFactory,
                        "Segoe UI", FontWeight.Regular, FontStyle.Normal,
                        _headerFontSizeDpi) {TextAlignment = TextAlignment.Leading, ParagraphAlignment = ParagraphAlignment.Center})
                {
                    using (
                        var textLayout = new TextLayout(args.Cache.DirectWriteFactory, row.Caption, yearFormat,
                            Size.Width/2f, Size.Height))
                    {
                        if (w < textLayout.Metrics.WidthIncludingTrailingWhitespace)
                        {
                            w = textLayout.Metrics.WidthIncludingTrailingWhitespace;
                        }
                    }
                }
            }
            // Adds 20 to the widest caption; captions are drawn from x = 10, which leaves 10 px on
            // each side.
            HeaderColumnWidth = w + 20;
            // Reserves half a label width on the right, because the last time label is centred on
            // the grid's right edge and would otherwise be cut off.
            var c = Math.Min(HeadingWidth/2, HeaderColumnWidth);
            _gridBounds = new SharpDX.RectangleF(0, HeaderRowHeight, Size.Width, Size.Height - HeaderRowHeight);
            _headerColumnBounds = new SharpDX.RectangleF(0, HeaderRowHeight, HeaderColumnWidth, Size.Height - HeaderRowHeight);
            _dataBounds = new RectangleF(HeaderColumnWidth, HeaderRowHeight, Size.Width - c - HeaderColumnWidth, Size.Height - HeaderRowHeight);
            _headerRowBounds = new SharpDX.RectangleF(0, 0, _gridBounds.Width, HeaderRowHeight);
            // Integer division of a day by the step; a zero TimeStep throws here.
            _colCount = (int)(TimeSpan.TicksPerDay/TimeStep.Ticks);
            _colWidth = _dataBounds.Width/_colCount;
            foreach (var r in _rows.Values)
            {
                // Row rectangles span from x = 0 to the data's right edge. GetLayer uses them to
                // cut header rows out of the clip mask.
                r.RowRectangle = new SharpDX.RectangleF(0, r.Top, _dataBounds.Right, r.Height);
            }
        }

        private void CalculateSize()
        {
            // Rows are stacked below the top label band, each header row as tall as that band and
            // each day row RowHeight tall.
            var v = HeaderRowHeight;
            foreach (var row in _rows.Values)
            {
                row.Height = row.IsHeader ? HeaderRowHeight : RowHeight;
                row.Top = v;
                v += row.Height;
            }
            // Scene height is the bottom of the last row plus one, truncated to an integer.
            Size = new Size2(ClientSize.Width, (int)(v + 1));
        }

        private void DrawIntervals(RenderEventArgs args)
        {
            args.RenderTarget.AntialiasMode = AntialiasMode.Aliased;
            foreach (var row in _rows.Values)
            {
                var c = row.Intervals;
                if (c == null)
                {
                    continue;
                }
                foreach (var i in c)
                {
                    // Maps time of day to x proportionally, e.g. an interval from 6:00 to 9:00 on
                    // a 960 px wide data area starts 240 px in and is 120 px wide.
                    var r = new SharpDX.RectangleF(_dataBounds.Left + _dataBounds.Width*i.Start.Ticks/TimeSpan.TicksPerDay,
                        row.Top, _dataBounds.Width*(i.End.Ticks - i.Start.Ticks)/TimeSpan.TicksPerDay, row.Height);
                    // Unknown values render transparent and so leave the cell background showing.
                    var color = GetColor(i.Value);
                    using (var brush = new SolidColorBrush(args.RenderTarget, color))
                    {
                        args.RenderTarget.FillRectangle(r, brush);
                    }
                }
            }
        }

        private void DrawMouse(RenderTarget renderTarget, Cache cache)
        {
            if (MousePoint == null)
            {
                return;
            }
            using (var brush = new SolidColorBrush(renderTarget, HighlightCellBorderColor, new BrushProperties {Opacity = 0.25f}))
            {
                renderTarget.DrawEllipse(new Ellipse(MousePoint.Value, 10, 10), brush, 2);
            }
        }

        private void DrawRange(RenderEventArgs args)
        {
            if (SelectionRange == null)
            {
                return;
            }
            // The two corner cells' union covers every cell in the selection.
            var r = RectangleF.Union(SelectionRange.Cell1.Rect, SelectionRange.Cell2.Rect);
            var color = ColorId != null ? GetColor(ColorId.Value) : Color.Transparent;

            // The fill goes through the header-excluding layer, so a selection spanning e.g. rows
            // 5–9 leaves the "Custom days" band unpainted.
            var (layer, geometry, layerParameters) = GetLayer(args);
            using (layer)
            using (geometry)
            {
                args.RenderTarget.PushLayer(ref layerParameters, layer);
                using (var brush = new SolidColorBrush(args.RenderTarget, color, new BrushProperties {Opacity = 0.75f}))
                {
                    args.RenderTarget.FillRectangle(r, brush);
                }
                args.RenderTarget.PopLayer();
            }
        }

        private void DrawRangeSelection(RenderEventArgs args)
        {
            if (SelectionRange == null)
            {
                return;
            }
            // The border is drawn without the layer, so it stays continuous across a header row.
            var r = RectangleF.Union(SelectionRange.Cell1.Rect, SelectionRange.Cell2.Rect);
            using (var borderBrush = new SolidColorBrush(args.RenderTarget, SelectionBorderColor))
            {
                args.RenderTarget.DrawRectangle(r, borderBrush, 2);
            }
        }

        private void DrawSelection(RenderEventArgs args)
        {
            // Uses the clamping overload, so the highlight follows the pointer to the nearest edge
            // cell while it is outside the grid.
            if (MousePoint == null ||
                !GetCell(MousePoint.Value, out var cell))
            {
                return;
            }
            using (var borderBrush = new SolidColorBrush(args.RenderTarget, HighlightCellBorderColor, new BrushProperties {Opacity = 0.75f}))
            using (new SolidColorBrush(args.RenderTarget, HighlightCellColor, new BrushProperties {Opacity = 0.25f}))
            {
                args.RenderTarget.DrawRectangle(cell.Rect, borderBrush, 2);
            }
        }

        private void DrawTable(RenderEventArgs args)
        {
            args.RenderTarget.AntialiasMode = AntialiasMode.Aliased;
            args.RenderTarget.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Cleartype;
            using (var headerBrush = new SolidColorBrush(args.RenderTarget, HeaderColor))
            using (var gridBrush = new SolidColorBrush(args.RenderTarget, GridBrushColor))
            using (var lightBrush = new SolidColorBrush(args.RenderTarget, GridLightBrushColor))
            {
                using (
                    var headerFormat = new TextFormat(
                        args.Cache.DirectWriteFactory,
                        "Segoe UI", FontWeight.Regular, FontStyle.Normal,
                        _headerFontSizeDpi)
                    {TextAlignment = TextAlignment.Leading, ParagraphAlignment = ParagraphAlignment.Center})
                using (
                    var hourFormat = new TextFormat(
                        args.Cache.DirectWriteFactory,
                        "Segoe UI", FontWeight.Regular, FontStyle.Normal,
                        _headerFontSizeDpi)
                    {
                        TextAlignment = TextAlignment.Center,
                        ParagraphAlignment = ParagraphAlignment.Center,
                        WordWrapping = WordWrapping.NoWrap
                    })
                {
                    // Column lines, hour lines and time labels are drawn inside the layer so they
                    // don't cross header rows.
                    var (layer, geometry, layerParameters) = GetLayer(args);
                    using (layer)
                    using (geometry)
                    {
                        args.RenderTarget.PushLayer(ref layerParameters, layer);
                        // Draws one light line per column boundary, _colCount + 1 in all, so both
                        // outer edges are drawn.
                        for (var i = 0; i < _colCount + 1; i++)
                        {
                            var line = new Garvanex.D2D.Line(_dataBounds.Left + _colWidth*i, _dataBounds.Top,
                                _dataBounds.Left + _colWidth*i, _dataBounds.Bottom);
                            args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), lightBrush, lineWidth);
                        }
                        var hoursPerDay = (int) (TimeSpan.TicksPerDay/TimeSpan.TicksPerHour);
                        var hourWidth = _dataBounds.Width/hoursPerDay;
                        // Hour lines use the darker brush and rise 4 px into the top band as
                        // ticks.
                        for (var i = 0; i <= hoursPerDay; i++)
                        {
                            var line = new Garvanex.D2D.Line(_dataBounds.Left + hourWidth*i, _dataBounds.Top - 4, _dataBounds.Left + hourWidth*i,
                                _dataBounds.Bottom);
                            args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), gridBrush, lineWidth);
                        }
                        var labelCount = 8;
                        // Eight labels over 24 hours puts one every 3 hours, at 0, 3, … 24. The
                        // ninth falls on the right edge.
                        var hoursPerLabel = hoursPerDay/labelCount;
                        var labelWidth = _dataBounds.Width/labelCount;
                        var labelHour = 0;
                        for (var i = 0; i <= labelCount; i++)
                        {
                            // Label ticks rise 7 px, higher than the hour ticks, and each label is
                            // centred over its tick in a box HeadingWidth wide.
                            var line = new Garvanex.D2D.Line(_dataBounds.Left + labelWidth*i, _dataBounds.Top - 7, _dataBounds.Left + labelWidth*i,
                                _dataBounds.Top);
                            args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), gridBrush, lineWidth);
                            string text;
                            // Formats the hour on a fixed base date; the final 24-hour label rolls
                            // over to the next day's midnight.
                            text = new DateTime(1, 1, 1).Add(new TimeSpan(labelHour, 0, 0)).ToString(TimeFormat).ToUpper();
                            args.RenderTarget.DrawText(text, hourFormat,
                                new RectangleF((float) (line.Point1.X - HeadingWidth/2), 0, HeadingWidth, HeaderRowHeight),
                                headerBrush);
                            labelHour += hoursPerLabel;
                        }
                        args.RenderTarget.PopLayer();
                    }
                    // Row borders and captions are drawn after the layer is popped, so they also
                    // show on header rows.
                    foreach (var row in _rows.Values)
                    {
                        var line = new Garvanex.D2D.Line(_gridBounds.Left, row.Top, _dataBounds.Right, row.Top);
                        args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), gridBrush, lineWidth);
                        if (row.IsHeader)
                        {
                            // Header captions are centred across the full grid width, using the
                            // centred, non-wrapping format.
                            args.RenderTarget.DrawText(row.Caption, hourFormat, new RectangleF(_gridBounds.Left, (float) line.Point1.Y, _gridBounds.Width, row.Height),
                                headerBrush);

                        }
                        else
                        {
                            // Day captions start 10 px from the left and are bounded by the
                            // caption column's width.
                            args.RenderTarget.DrawText(row.Caption, headerFormat, new RectangleF(10, (float) line.Point1.Y, HeaderColumnWidth, row.Height),
                                headerBrush);
                        }
                        line = new Garvanex.D2D.Line(_gridBounds.Left, row.Bottom, _dataBounds.Right, row.Bottom);
                        args.RenderTarget.DrawLine(line.Point1.ToVector2(), line.Point2.ToVector2(), gridBrush, lineWidth);
                    }
                }
            }
        }

        private Color GetColor(int colorId)
        {
            if (!Colors.TryGetValue(colorId, out var c))
            {
                c = Color.Transparent;
            }
            return c;
        }

        /// <summary>
        /// Returns a layer and a clip mask covering the whole target minus every header row's
        /// rectangle. The caller owns all three values, disposes the layer and geometry, and must
        /// pop the layer after pushing it. The mask uses RowRectangle, so Calculate must have run
        /// first.
        /// </summary>
        private (Layer, Geometry, LayerParameters) GetLayer(RenderEventArgs args)
        {
            var layer = new Layer(args.RenderTarget, args.RenderTarget.Size);
            var geometry = new PathGeometry(args.Cache.Direct2D1Factory);
            LayerParameters layerParameters;
            using (var sink = geometry.Open())
            using (var clipRect = new RectangleGeometry(args.RenderTarget.Factory, new SharpDX.RectangleF(0, 0, args.RenderTarget.Size.Width, args.RenderTarget.Size.Height)))
            {
                foreach (var row in HeaderRows)
                {
                    using (var rect = new RectangleGeometry(args.RenderTarget.Factory, row.RowRectangle))
                    {
                        // Each Combine writes the target area minus one header row into the same
                        // sink.
                        clipRect.Combine(rect, CombineMode.Exclude, sink);
                    }
                }
                // With no header rows nothing was written to the sink. Simplify copies the full
                // rectangle instead, since an empty mask would clip out everything drawn inside
                // the layer.
                if (!HeaderRows.Any())
                {
                    clipRect.Simplify(GeometrySimplificationOption.Lines, sink);
                }
                sink.Close();
                layerParameters = new LayerParameters
                {
                    ContentBounds = RectangleF.Infinite,
                    GeometricMask = geometry,
                    Opacity = 1.0f,
                    MaskTransform = Matrix3x2.Identity,
                    LayerOptions = LayerOptions.InitializeForCleartype,
                    MaskAntialiasMode = AntialiasMode.PerPrimitive
                };
            }
            return (layer, geometry, layerParameters);
        }
    }
}
