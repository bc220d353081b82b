/*
 * Fire-truck checkpoint. Fire particles burn on checkpoints ahead of the player: those the load
 * check and each waypoint visit select, and a fire checkpoint that is the only one. While the
 * vehicle is parked in the zone during recording, LateUpdate turns on the water cannon. That shows
 * a wait message and runs WaterCannonController's animation, using waterHit and cameraTrans. A
 * rewind saves the particle state, and the next switch to recording restores it once. The fire
 * particle and camera transforms and invertCameraRotation are stored in elementParameters.
 */
using ParkingGame.Waypoints;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.CustomAddons
{
    /// <summary>
    /// Fire truck
    /// </summary>
    public class CheckpointWithFire : Checkpoint
    {
        #region Private
        #region Parameters
        [SerializeField]
        private Transform fireParticles;
        [SerializeField]
        private Transform cameraTrans;
        [SerializeField]
        private Transform waterHit;
        [SerializeField]
        private ParticleSystem[] particles;
        [SerializeField]
        private bool invertCameraRotation;
        #endregion
        WaterCannonController waterCannon;
        /// <summary>
        /// Set by a rewind so the next switch to recording restores state once.
        /// </summary>
        bool unlockRewind;
        #endregion

        #region Public
        #region Properties
        /// <summary>
        /// Backing field for EnableFireParticles; writing it directly doesn't play or stop the
        /// particle systems.
        /// </summary>
        public bool _enableFireParticles;
        /// <summary>
        /// Particle state captured at the moment a rewind began.
        /// </summary>
        public bool EnableWaterCannon_recorded;
        #endregion
        #endregion
        #region Destroy
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (WaypointManager.Instance != null)
            {
                WaypointManager.Instance.WaypointVisited -= Instance_WaypointVisited;
            }
            if (GameManager.Instance != null)
            {
                GameManager.Instance.LevelLoaded -= CheckWaypointsAtStart;
            }
            if (GameStateRecorder.Instance != null)
            {
                GameStateRecorder.Instance.StateChanged -= Instance_StateChanged;
            }
        }
        #endregion

        #region Start
        protected override void Start()
        {
            base.Start();
            WaypointManager.Instance.WaypointVisited += Instance_WaypointVisited;
            // If the level is already loaded, this checks now; later loads are handled by the
            // LevelLoaded subscription.
            if (GameManager.Instance.IsLevelLoaded)
            {
                CheckWaypointsAtStart();
            }
            GameManager.Instance.LevelLoaded += CheckWaypointsAtStart;
            GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        }

        #endregion

        private void Instance_StateChanged(GameStateRecorder.RecorderState obj)
        {
            if (obj == GameStateRecorder.RecorderState.Recording)
            {
                // && binds tighter than ||, so this reads (unlockRewind && IsGameStarted) || this
                // is the active waypoint.
                if (unlockRewind && GameManager.Instance.IsGameStarted || WaypointManager.Instance.ActiveWaypoint == this)
                {
                    // Only the backing field is cleared, so a parked vehicle makes LateUpdate
                    // switch the cannon on again, showing the message once more.
                    _enableWaterCannon = false;
                    if (WaypointManager.Instance.ActiveWaypoint == this)
                    {
                        // The active checkpoint always burns after a rewind; the others get the
                        // state saved when the rewind began.
                        EnableFireParticles = true;
                    }
                    else
                    {
                        EnableFireParticles = EnableWaterCannon_recorded;
                    }

                    unlockRewind = false;
                }
            }
            else if (obj == GameStateRecorder.RecorderState.Rewinding)
            {
                EnableWaterCannon_recorded = EnableFireParticles;
                unlockRewind = true;
            }
        }
        private void CheckWaypointsAtStart()
        {
            // Every check starts from particles off, so a checkpoint no longer ahead goes out.
            EnableFireParticles = false;
            // With the active waypoint at index 3, fire checkpoints 3 and 4 burn.
            if (WaypointManager.Instance.ActiveWaypoint && (WaypointManager.Instance.ActiveWaypoint == this || WaypointManager.Instance.ActiveWaypoint.Index + 1 == this.Index))
            {
                EnableFireParticles = true;
            }
            else
            {
                int cnt = 0;
                // Counts fire checkpoints among all waypoints; when there is only one, it burns
                // regardless of position.
                foreach (Waypoint wp in WaypointManager.Instance.Waypoints)
                {
                    if (wp.gameObject.GetComponent<CheckpointWithFire>() != null)
                    {
                        cnt++;
                    }
                }
                if (cnt == 1)
                {
                    EnableFireParticles = true;
                }
            }

        }
        void LateUpdate()
        {
            if (IsParkedInZone && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                EnableWaterCannon = true;
            }
        }
        private void Instance_WaypointVisited(Waypoint arg1, bool arg2)
        {
            // Visiting index 2 lights checkpoints 3 and 4; the visited checkpoint's own fire goes
            // out.
            if (arg1.Index + 1 == Index || arg1.Index + 2 == Index)
            {
                EnableFireParticles = true;
            }
            else if (arg1.Index == this.Index)
            {
                EnableFireParticles = false;
            }
        }
        #region Properties
        public bool EnableFireParticles
        {
            get
            {
                return _enableFireParticles;
            }
            set
            {
                if (_enableFireParticles != value)
                {
                    _enableFireParticles = value;
                    EnableParticles(value);
                }
            }
        }

        void EnableParticles(bool _enable)
        {
            foreach (var item in particles)
            {
                if (_enable)
                {
                    item.Play();
                }
                else
                {
                    item.Stop();
                }
            }
            // Putting the fire out while parked also switches the cannon off.
            if (!_enable && IsParkedInZone)
            {
                EnableWaterCannon = false;
            }
        }
        bool _enableWaterCannon;
        bool EnableWaterCannon
        {
            set
            {
                if (_enableWaterCannon != value)
                {
                    _enableWaterCannon = value;
                    if (_enableWaterCannon)
                    {
                        // The message appears only when the cannon turns on; its last argument is
                        // derived from checkpointTime.
                        MessageDisplayManager.Instance.DisplayMessage("WAIT TO EXTINGUISH FIRE", new MessageStyle(Color.white, true, MessageIcon.None), 0.25f, checkpointTime - 0.5f);
                    }

                    if (!waterCannon)
                        waterCannon = FindObjectOfType<WaterCannonController>();
                    if (waterCannon)
                    {
                        // The second argument is the inverse of the new state: turning on passes
                        // false, turning off passes true.
                        waterCannon.RunCannonAnimation(waterHit, !value, cameraTrans, invertCameraRotation);
                    }
                    else
                    {
                        Debug.LogError("<<<<< Add WaterCannonController to your vehice !!! >>>>>");
                    }
                }
            }
        }

        #endregion

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            if (elementParameters != null)
            {
                fireParticles.localPosition = new Vector3((float)elementParameters["fireParticlesPositionX"],
                                                        (float)elementParameters["fireParticlesPositionY"],
                                                        (float)elementParameters["fireParticlesPositionZ"]);
                fireParticles.localEulerAngles = new Vector3((float)elementParameters["fireParticlesRotationX"],
                                                     (float)elementParameters["fireParticlesRotationY"],
                                                     (float)elementParameters["fireParticlesRotationZ"]);
                cameraTrans.localPosition = new Vector3((float)elementParameters["cameraTransPositionX"],
                                                        (float)elementParameters["cameraTransPositionY"],
                                                        (float)elementParameters["cameraTransPositionZ"]);
                cameraTrans.localEulerAngles = new Vector3((float)elementParameters["cameraTransRotationX"],
                                                     (float)elementParameters["cameraTransRotationY"],
                                                     (float)elementParameters["cameraTransRotationZ"]);
                // Saved data without this key lands in the catch, which logs a warning and keeps
                // the current value.
                try
                {
                    invertCameraRotation = (bool)elementParameters["invertCameraRotation"];
                }
                catch
                {
                    Debug.LogWarning("invertCameraRotation wasn't saved in checkpoint for fire");
                }

            }
        }
        /// <summary>
        /// Save checkpoint parameters
        /// </summary>
        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();
            if (elementParameters == null)
            {
                elementParameters = new Dictionary<object, object>();
            }
            elementParameters["fireParticlesPositionX"] = fireParticles.localPosition.x;
            elementParameters["fireParticlesPositionY"] = fireParticles.localPosition.y;
            elementParameters["fireParticlesPositionZ"] = fireParticles.localPosition.z;

            elementParameters["fireParticlesRotationX"] = fireParticles.localEulerAngles.x;
            elementParameters["fireParticlesRotationY"] = fireParticles.localEulerAngles.y;
            elementParameters["fireParticlesRotationZ"] = fireParticles.localEulerAngles.z;

            elementParameters["cameraTransPositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTransPositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTransPositionZ"] = cameraTrans.localPosition.z;

            elementParameters["cameraTransRotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTransRotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTransRotationZ"] = cameraTrans.localEulerAngles.z;

            elementParameters["invertCameraRotation"] = invertCameraRotation;
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            // Only the backing field is cleared, so no cannon animation or message runs during the
            // reset.
            _enableWaterCannon = false;
            MakeSpriteTransparentWithGameRecorderState spriteTransparency = FindObjectOfType<MakeSpriteTransparentWithGameRecorderState>();
            // If the steering buttons were left transparent, they are put back to the Recording
            // state.
            if (spriteTransparency && spriteTransparency.isTransparent)
            {
                spriteTransparency.SetState(GameStateRecorder.RecorderState.Recording);
            }
        }
    }
}
