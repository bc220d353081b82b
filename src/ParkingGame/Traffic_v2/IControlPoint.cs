/*
 * Contracts for editable route networks: points linked in both directions, groups that hold
 * ordered point lists, and controllers that move points up or down. The enums in the namespace
 * cover turn directions, crossroad sides, point and connection kinds, spawn, route and vehicle
 * choices, what happens at a road's end, lanes and segment shapes. Segments can be a line, a
 * quadratic Bezier curve or a cubic Bezier curve.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;


public interface IControlPoint {
    int Group { get; set; }
    int Index { get; set; }

    /// <summary>
    /// Both links can be set independently, and nothing here keeps a neighbour's back link in step
    /// with them.
    /// </summary>
    IControlPoint NextPoint { get; set; }
    IControlPoint PreviousPoint { get; set; }

    Vector3 Center { get; }
    Color GizmoColor { get; set; }
    bool DrawGizmos { get; set; }
    string BaseName { get; }

    Vector3[] GetPathPoints();
    Vector3[] GetPathPoints(float interval);
    void ResetState();
}

/// <summary>
/// The constraint lets a group hold a more specific point type while still reaching IControlPoint
/// members.
/// </summary>
public interface IControlGroup<T> where T : IControlPoint {
    int ID { get; set; }
    List<T> Points { get; set; }
    Color GizmoColor { get; set; }
    bool DrawGizmos { get; set; }
    Vector3 Center { get; }
    bool IsClosed { get; }
}

public interface IPointController<T> {
    void MovePointUp(T controlPoint);
    void MovePointDown(T controlPoint);
}

namespace ParkingGame.Traffic_v2 {
    /// <summary>
    /// Inside this namespace, the name Direction resolves to this enum, not to the global one
    /// holding Increasing and Decreasing.
    /// </summary>
    public enum Direction {
        Left,
        Right,
        Straight,
        None
    }

    public enum CrossroadSide {
        Bottom,
        Right,
        Top,
        Left
    }

    public enum PavementConnectionType {
        None,
        Simple,
        FourSide
    }

    public enum PointType {
        Control,
        Traffic,
        GPS,
        Pavement,
        PavementConnector
    }

    public enum PreferedVehicle {
        Random,
        Defined
    }

    public enum RoadEndAction {
        Despawn,
        Stay,
        Loop
    }

    public enum RouteType {
        Inteligent,
        Predefined
    }

    public enum SpawnType {
        Certain,
        Optional
    }

    public enum TrafficLine {
        Left,
        Right
    }

    public enum TransitionType {
        Line,
        CurveBezier2,
        CurveBezier3
    }
}
