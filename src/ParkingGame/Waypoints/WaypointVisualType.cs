/*
 * Visual styles available for a waypoint marker.
 */
namespace ParkingGame.Waypoints {
    public enum WaypointVisualType {
        Default,
        Ring,
        Letterbox,
        Column,
        Other,
    }
}
