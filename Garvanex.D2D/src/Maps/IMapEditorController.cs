/*
 * Map controller for editing: adds, selects, moves and removes items, fits the view, and lists and
 * runs commands for a point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Point = System.Drawing.Point;

namespace Garvanex.D2D.Maps
{
    public interface IMapEditorController : IController, IDisposable
    {
        MapData MapData { get; }
        IReadOnlyList<MapItem> SelectedItems { get; }

        void AddItem(MapItem item, Point point);
        void AddItem(MapItem item);
        void Fit();
        bool HitTest(Point point);
        void RemoveSelectedItems();
        void Reset();
        void ClearSelection();
        void Touch();
        Vector CalculateMove(MapItem item, Vector delta);
        Vector MoveItem(MapItem item, Vector delta);

        Command[] GetCommands(Point point);

        void ExecuteCommand(Command command, Point point);

        void Select(MapItem item);
    }
}
