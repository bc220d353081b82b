/*
 * Level objects identified by an ElementGUID, whose state is set through SetObjectState and which
 * raise StateChanged with an object and a state.
 */
namespace ParkingGame.Levels {
    public delegate void ObjectStateChanged(IPersistentLevelObject persistentObject, object state);

    public interface IPersistentLevelObject {
        string ElementGUID {
            get;
            set;
        }

        void SetObjectState(object state);

        event ObjectStateChanged StateChanged;
    }

}
