/*
 * Checks what an image map puts in its scene and how each kind of item saves and restores its
 * appearance. The scene test hides, warns and blinks three items and compares the drawing order at
 * two moments of the blink cycle. The round-trip test calls the items' non-public UI data methods
 * through reflection, saves each kind of item, loads the result into a new instance and compares
 * the two results.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;
using Garvanex.D2D.VideoOverlay;
using SharpDX;
using Xunit;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Garvanex.Tests.D2D.Maps
{
    public class MapModelTests
    {
        /// <summary>
        /// One item of every kind, some with colours, titles, points or bitmaps set, so that a
        /// round trip has values to carry.
        /// </summary>
        private static MapItem[] AllKinds() => new MapItem[]
        {
            new Camera { RadiusVector = new Vector(32, -16), ViewAngle = 75, IsSectorVisible = true, SectorColor = Color.Orange },
            new Zone { Points = new[] { new Point(10, 10), new Point(90, 20), new Point(40, 60) }, Color = Color.Red, ColorAlpha = 0.4f, Title = "Hall" },
            new Door { BitmapInfo3 = new BitmapInfo("DoorLocked", Color.Blue) },
            new MapLink(), new UserButton(), new SharedLayout(), new Indicator { ShowState = false }, new Webpage(),
            new DataChannel(), new AccessControlMapIconItem(), new ControlPanel(),
        };

        [Fact]
        public void GetScene_SkipsHiddenDropsBlinkingOnHalfTheCycleAndDrawsWarnedLast()
        {
            var data = new ImageMapData { Size = new Size(320, 240), ClientSize = new Size(320, 240) };
            var items = AllKinds();
            foreach (var item in items)
                data.Items.Add(item);
            // The camera is hidden, the zone warned and the door blinking, each for an hour,
            // longer than the test runs.
            items[0].Status |= ItemStatuses.Hidden;
            items[1].WarnEndTime = DateTime.Now.AddHours(1);
            items[2].BlinkEndTime = DateTime.Now.AddHours(1);

            // The blink cycle is 0.5 s; the item shows in its second half.
            string[] Kinds(long ticks) => ((Scene)data.GetScene(TimeSpan.FromTicks(ticks))).Items.Select(x => x.GetType().Name).ToArray();
            // Every item not hidden, warned or blinking appears in list order, and the warned zone
            // comes after them all.
            var shown = items.Skip(3).Select(x => x.GetType().Name).Concat(new[] { "Zone" }).ToArray();
            // 1,000,000 ticks is 0.1 s, in the first half of the cycle, so the blinking door is
            // left out; at 0.4 s it is drawn right after the background and grid.
            Assert.Equal(new[] { "Background", "SnapGrid" }.Concat(shown), Kinds(1000000));
            Assert.Equal(new[] { "Background", "SnapGrid", "Door" }.Concat(shown), Kinds(4000000));
            // A map with no size set gives no scene.
            Assert.Null(new ImageMapData().GetScene(TimeSpan.Zero));
        }

        [Fact]
        public void EachItemKeepsItsAppearanceInItsUiData()
        {
            var data = new ImageMapData { Size = new Size(400, 200) };
            foreach (var item in AllKinds())
            {
                item.Center = new Point(100, 50);
                item.TitleColor = Color.Green;
                // The XML is written with the 400x200 map passed in, and reading it back must
                // write the same XML again.
                var xml = Call<string>(item, "GetUiData", data);
                var restored = (MapItem)Activator.CreateInstance(item.GetType());
                Assert.True(Call<bool>(restored, "SetUiData", data, xml));
                Assert.Equal(xml, Call<string>(restored, "GetUiData", data));
                Assert.Equal(Color.Green, restored.TitleColor);
            }

            var camera = new Camera();
            // The camera's XML from the 400x200 map, read into an 800x400 map, doubles its radius
            // vector from (32, -16) to (64, -32).
            Call<bool>(camera, "SetUiData", new ImageMapData { Size = new Size(800, 400) }, Call<string>(AllKinds()[0], "GetUiData", data));
            Assert.Equal(64, camera.RadiusVector.X, 4);
            Assert.Equal(-32, camera.RadiusVector.Y, 4);
            // An item refuses XML written for another kind of item, and a zone refuses an empty
            // string.
            Assert.False(Call<bool>(camera, "SetUiData", data, "<Zone/>"));
            Assert.False(Call<bool>(new Zone(), "SetUiData", data, ""));
        }

        /// <summary>
        /// Finds a non-public instance method by name and invokes it, so a missing method fails
        /// with an exception.
        /// </summary>
        private static T Call<T>(object item, string method, params object[] args) =>
            (T)item.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, args);
    }
}
