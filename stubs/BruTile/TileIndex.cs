// Stand-in for BruTile's TileIndex (the BruTile library is not on NuGet): column, row and level id of a tile.
using System;

namespace BruTile
{
    /// <summary>
    /// Position of a tile: column from the left, row from the top, level id ("0".."18").
    /// Two indices of the same tile are equal (dictionary key).
    /// </summary>
    public struct TileIndex : IEquatable<TileIndex>
    {
        public TileIndex(int col, int row, string level)
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; }
        public int Row { get; }
        public string Level { get; }

        public bool Equals(TileIndex other) => Col == other.Col && Row == other.Row && Level == other.Level;

        public override bool Equals(object obj) => obj is TileIndex other && Equals(other);

        public override int GetHashCode() => (Col * 397 ^ Row) * 397 ^ (Level?.GetHashCode() ?? 0);

        public override string ToString() => $"{Level}/{Col}/{Row}";
    }
}
