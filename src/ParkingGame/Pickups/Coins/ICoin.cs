/*
 * A pickup with an integer Value that raises CollectedEvent with an ICoin.
 */
using System;

namespace ParkingGame.Pickups.Coins {
    public interface ICoin {
        int Value { get; }

        event Action<ICoin> CollectedEvent;

    }
}
