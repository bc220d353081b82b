/*
 * Raises VehicleEnter and VehicleExit for objects on the "Vehicle" layer touching this trigger. It
 * counts overlapping colliders, so a vehicle with several colliders produces one enter and one
 * exit.
 */
using System;

using UnityEngine;
using ParkingGame.Gameplay;
using ParkingGame.Levels;

namespace ParkingGame.FirePatrol
{
    public class FirePatrolPointTrigger : MonoBehaviour
    {
        private int vehicleLayer;
        public event Action VehicleEnter;
        public event Action VehicleExit;

        [SerializeField]
        int triggerCount;

        public Collider collider;

        bool CompairLayer(Collider col)
        {
            return col.gameObject.layer == vehicleLayer;
        }

        public bool IsEnabled
        {
            get
            {
                return collider.enabled;
            }
            set
            {
                collider.enabled = value;
            }
        }

        void Awake()
        {
            // Resolved once; NameToLayer returns -1 when no layer has that name, and then no
            // collider matches.
            vehicleLayer = LayerMask.NameToLayer("Vehicle");
        }

        private void OnVehicleEnter()
        {
            if (VehicleEnter != null)
            {
                VehicleEnter();
            }
        }

        private void OnVehicleExit()
        {
            if (VehicleExit != null)
            {
                VehicleExit();
            }
        }

        public void Reset()
        {
            triggerCount = 0;
        }

        /// <summary>
        /// Only the first counted collider fires enter: two colliders give counts 1 and 2 but one
        /// event. Contacts are ignored while the collider is disabled.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (IsEnabled && CompairLayer(other))
            {
                triggerCount++;

                if (triggerCount == 1)
                {
                    OnVehicleEnter();
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (IsEnabled && CompairLayer(other))
            {
                triggerCount--;

                // Exit fires when the count reaches zero and is clamped there. Reset zeroes the
                // count without raising exit.
                if (triggerCount <= 0)
                {
                    triggerCount = 0;
                    OnVehicleExit();
                }
            }
        }
    }
}
