/*
 * Map controller for viewing: sets size, clip area, PTZ data and a relative viewport, loads and
 * returns MapData, and finds the item at a hit point. Items can be blinked or highlighted for a
 * number of milliseconds and reset afterwards. Clicks, hovers, double clicks, drags, group
 * selection and viewport changes are reported through events.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Garvanex.D2D.Maps
{
    public interface IMapClientController : IController, IDisposable
    {
        new Size ClientSize { get; set; }
        Rect ClipRect { get; set; }
        PtzData Ptz { get; set; }
        /// <summary>
        /// The PTZ values can be set through Ptz, while ActualPtz is read-only.
        /// </summary>
        PtzData ActualPtz { get; }
        Rect RelativeViewPort { get; set; }
        IUiEventSource UiEventSource { get; set; }

        void BlinkItem(MapItem mapItem, double ms);
        void BringIntoView(MapItem mapItem);
        MapData GetData();
        MapItem GetItemsByHitPoint(double x, double y);
        void HighlightItem(MapItem mapItem, double ms);

        event EventHandler<MapItemEvenArgs> ItemClicked;
        event EventHandler<MapItemEvenArgs> ItemMouseOver;
        event EventHandler<MapItemEvenArgs> ItemDoubleClicked;
        event EventHandler<MapItemEvenArgs> ItemDragged;
        event EventHandler<MapItemGroupEvenArgs> ItemGroupSelected;
        event EventHandler RelativeViewPortChanged;

        void Reset();
        void ResetBlink(MapItem mapItem);
        void ResetItem(MapItem mapItem);
        void ResetItems();
        void ResetWarn(MapItem mapItem);
        void SetActiveItems(IList<MapItem> mapItems);
        void SetData(MapData mapData);
    }
}
