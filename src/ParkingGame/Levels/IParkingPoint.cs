/*
 * Read-only parking target: a required precision, a ParkingPrecision value, and the flags
 * IsInFinishZone and IsInFinishZoneStopped.
 */
namespace ParkingGame.Levels {
    public interface IParkingPoint {
        float RequiredPrecision {
            get;
        }

        float ParkingPrecision {
            get;
        }

        bool IsInFinishZone {
            get;
        }

        bool IsInFinishZoneStopped {
            get;
        }
    }
}
