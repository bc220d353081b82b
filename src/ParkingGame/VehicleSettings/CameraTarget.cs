/*
 * Points on a vehicle a camera can target: the cabin, a trailer, several sensors and a bus stop.
 */
namespace ParkingGame.VehicleSettings {
    public enum CameraTarget {
        Cabin,
        Trailer,
        SensorCenter,
        SensorFront,
        SensorBack,
        SensorLeft,
        SensorRight,
        BusStop,
        SensorBonnet,
    }
}
