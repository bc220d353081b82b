/*
 * Camera kinds, and a [Flags] enum of single-bit relative positions that combine, for example
 * Back|Left = 0x9.
 */
using System;

namespace ParkingGame.Cameras {
    public enum CameraType {
        Outside,
        Cabin,
    }

    [Flags]
    public enum RelativeCameraPosition {
        Back    = 0x1,
        Front   = 0x2,
        Right   = 0x4,
        Left    = 0x8,
        Center  = 0x10,
        Free    = 0x20,
        Bonnet  = 0x40,
    }
}
