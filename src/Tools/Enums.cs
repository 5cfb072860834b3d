/*
 * Shared Tools enumerations. Direction is a bit flag set, so East | North is 5. Its diagonals have
 * bits of their own, so NorthEast (32) is not the same as North | East.
 */
using System;

namespace Tools
{
    public enum AssetState
    {
        UpdateAndDraw,
        UpdateOnly,
        DrawOnly,
        DontDrawOrUpdate,
        RemoveMe,
    }

    [Flags]
    public enum Direction
    {
        None = 0,
        East = 1,
        West = 2,
        North = 4,
        South = 8,
        NorthWest = 16,
        NorthEast = 32,
        SouthWest = 64,
        SouthEast = 128,
        All = 256,
    }

    public enum SplineSmoothMethod
    {
        Bezier,
        CatmullRom,
    }
}
