/*
 * Data for one GPS route arrow: group and point ids, pose, time, distance and highlight state.
 */
using UnityEngine;

namespace ParkingGame.Traffic_v2 {
    public enum ArrowState {
        Default,
        Midlight,
        Highlight,
        MidlightAfter,
    }

    /// <summary>
    /// A value type: assigning it copies every field, so changing a copy's state leaves the stored
    /// arrow unchanged.
    /// </summary>
    public struct GPSArrowData {
        public int groupId;
        public int pointId;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 childRotation;
        public float time;
        public float distance;
        public ArrowState state;
    }
}
