/*
 * Whether a port animation changes position or rotation, and along which axis.
 */
namespace PortCustoms {
    public enum PortAnimationTransformType {
        Position,
        Rotation,
    }

    public enum PortAnimationAxis {
        X,
        Y,
        Z,
    }
}
