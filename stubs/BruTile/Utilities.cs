// Stand-in for BruTile's Utilities (the BruTile library is not on NuGet): the level of a schema nearest to a resolution.
using System;
using System.Collections.Generic;

namespace BruTile
{
    public static class Utilities
    {
        /// <summary>
        /// The level whose resolution is nearest to unitsPerPixel, compared by ratio, not by difference.
        /// </summary>
        public static string GetNearestLevel(IDictionary<string, Resolution> resolutions, double unitsPerPixel)
        {
            string nearest = null;
            var best = double.MaxValue;
            foreach (var pair in resolutions)
            {
                var distance = Math.Abs(Math.Log(pair.Value.UnitsPerPixel / unitsPerPixel));
                if (distance < best)
                {
                    best = distance;
                    nearest = pair.Key;
                }
            }
            return nearest;
        }
    }
}
