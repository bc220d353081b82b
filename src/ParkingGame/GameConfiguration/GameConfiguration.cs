/*
 * Enumerations for a level's scoring mode, whether its clock counts up or down, and whether
 * running out of time ends the game.
 */
using ParkingGame.Levels;

using UnityEngine;

namespace ParkingGame.GameConfiguration {
    public enum ScoringMode {
        DefaultTime,
        ReversedTime,
        Drift,
        Comfort
    }

    public enum TimeFlow {
        Increase,
        Decrease,
    }

    public enum TimeoutBehaviour {
        DoNothing,
        EndGame,
    }
}
