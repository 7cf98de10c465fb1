/*
 * A serializable pair of string fields: an identifier and a color.
 */
using System;

namespace Garvanex.D2D
{
    [Serializable]
    public struct BitmapData
    {
        public string Id;
        public string Color;
    }
}
