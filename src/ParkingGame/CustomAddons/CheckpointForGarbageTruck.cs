/*
 * Garbage-truck checkpoint. When the vehicle is parked in the zone during recording, LateUpdate
 * starts the pickup once. It makes the steering buttons transparent, hides the trash object, plays
 * TrashController's animation, and blends the orbit camera toward cameraTrans. When this waypoint
 * is visited, steering and camera are restored and the trash is switched off. Rewinding stops the
 * camera blend and allows the pickup to replay. The cameraTrans and trashTrans transforms and
 * invertCameraRotation are stored in elementParameters under fixed string keys.
 */
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.CustomAddons
{
    /// <summary>
    /// Garbage truck
    /// </summary>
    public class CheckpointForGarbageTruck : Checkpoint
    {

        #region Private
        #region Parameters
        [SerializeField]
        private Transform cameraTrans;
        [SerializeField]
        private GameObject trashTrans;
        [SerializeField]
        private bool invertCameraRotation;
        [SerializeField]
        private float camAnimSpeed = 1f;
        /// <summary>
        /// Set once the pickup starts so LateUpdate doesn't repeat it. StopAll and ResetObjectState
        /// clear it.
        /// </summary>
        [SerializeField]
        private bool isTrashAnimate;
        #endregion
        /// <summary>
        /// Orbit camera taken in Start; RunCameraAnim fetches it again if it is missing.
        /// </summary>
        CarCameras cam;
        VehicleVisualPlacement vehiclePlacement;
        MakeSpriteTransparentWithGameRecorderState spriteTransparency;
        #endregion

        #region Destroy
        protected override void OnDestroy()
        {
            StopAll();
            base.OnDestroy();
            if (WaypointManager.Instance != null)
            {
                WaypointManager.Instance.WaypointVisited -= Instance_WaypointVisited;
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
            cam = CameraSettingsManager.Instance.CarCamera;
            GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
        }
        #endregion
        void LateUpdate()
        {
            // All four checks must hold: parked, pickup not yet started, trash still shown, and
            // recorder in Recording.
            if (IsParkedInZone && !isTrashAnimate && EnableTrash && GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Recording)
            {
                isTrashAnimate = true;
                PlayTrashAnimation();
            }
        }
        /// <summary>
        /// Runs for every visited waypoint, not only this one. The end-game animation plays only
        /// when all waypoints are visited and no GameFinishMonitor exists in the scene.
        /// </summary>
        private void Instance_WaypointVisited(Waypoint arg1, bool arg2)
        {
            // Game was Finished
            if (WaypointManager.Instance.VisitedAll && FindObjectOfType<Levels.GameFinishMonitor>() == null)
            {
                GameManager.Instance.PlayEndGameAnimation();
            }
            else if (arg1.Index == this.Index)
            {
                // Visiting this checkpoint undoes what the pickup locked: the steering buttons,
                // the trash and the camera.
                BlockSteeringButtons = false;
                FindObjectOfType<TrashController>().EnableTrash = false;
                CameraSettingsManager.Instance.SetCameraPosition( RelativeCameraPosition.Back);
            }
        }

        private void PlayTrashAnimation()
        {
            BlockSteeringButtons = true;
            // Hides trashTrans, so LateUpdate's EnableTrash check also blocks a second pickup.
            EnableTrash = false;
            FindObjectOfType<TrashController>().PlayAnim();
            // Started by name so StopAll can stop it by the same string.
            StartCoroutine("RunCameraAnim");

        }

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
            if (elementParameters != null)
            {
                // Keys must match those written in ElementParametersSaving. A missing key makes
                // the dictionary indexer throw, and each (float) unboxing expects a stored boxed
                // float.
                cameraTrans.localPosition = new Vector3((float)elementParameters["cameraTrans_3_PositionX"],
                                                        (float)elementParameters["cameraTrans_3_PositionY"],
                                                        (float)elementParameters["cameraTrans_3_PositionZ"]);
                cameraTrans.localEulerAngles = new Vector3((float)elementParameters["cameraTrans_3_RotationX"],
                                                     (float)elementParameters["cameraTrans_3_RotationY"],
                                                     (float)elementParameters["cameraTrans_3_RotationZ"]);

                trashTrans.transform.localPosition = new Vector3((float)elementParameters["trashTrans_PositionX"],
                                                                 (float)elementParameters["trashTrans_PositionY"],
                                                                 (float)elementParameters["trashTrans_PositionZ"]);
                trashTrans.transform.localEulerAngles = new Vector3((float)elementParameters["trashTrans_RotationX"],
                                                                   (float)elementParameters["trashTrans_RotationY"],
                                                                   (float)elementParameters["trashTrans_RotationZ"]);
                invertCameraRotation = (bool)elementParameters["invertCameraRotation"];
            }
        }

        private void Instance_StateChanged(GameStateRecorder.RecorderState obj)
        {

            if (obj == GameStateRecorder.RecorderState.Rewinding)
            {
                // Stopping here lets the pickup play again after the rewind ends.
                StopAll();
            }
            else if (obj == GameStateRecorder.RecorderState.Recording)
            {
                // Shows the trash again only if the game has started and this component is
                // enabled; LateUpdate can then replay the pickup.
                if (GameManager.Instance.IsGameStarted && this.enabled)
                    EnableTrash = true;
            }
        }
        private void StopAll()
        {
            StopCoroutine("RunCameraAnim");
            isTrashAnimate = false;
        }

        /// <summary>
        /// Only forwards visibility to a fixed finish marker. The placement component is looked up
        /// once and cached.
        /// </summary>
        public override void SetActive(float visibility)
        {
            if (vehiclePlacement == null)
                vehiclePlacement = transform.GetComponent<VehicleVisualPlacement>();
            if (vehiclePlacement != null && vehiclePlacement.useFixedFinishMarker)
            {
                vehiclePlacement.SetVisibilityForFixedFinishMarker(visibility);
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
                // Created on first save so the keys below always have somewhere to go.
                elementParameters = new Dictionary<object, object>();
            }
            elementParameters["cameraTrans_3_PositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTrans_3_PositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTrans_3_PositionZ"] = cameraTrans.localPosition.z;

            elementParameters["cameraTrans_3_RotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTrans_3_RotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTrans_3_RotationZ"] = cameraTrans.localEulerAngles.z;

            elementParameters["trashTrans_PositionX"] = trashTrans.transform.localPosition.x;
            elementParameters["trashTrans_PositionY"] = trashTrans.transform.localPosition.y;
            elementParameters["trashTrans_PositionZ"] = trashTrans.transform.localPosition.z;

            elementParameters["trashTrans_RotationX"] = trashTrans.transform.localEulerAngles.x;
            elementParameters["trashTrans_RotationY"] = trashTrans.transform.localEulerAngles.y;
            elementParameters["trashTrans_RotationZ"] = trashTrans.transform.localEulerAngles.z;

            elementParameters["invertCameraRotation"] = invertCameraRotation;
        }

        public override void ResetObjectState()
        {
            base.ResetObjectState();
            isTrashAnimate = false;
            // Turns the trash object back on if a pickup had hidden it.
            EnableTrash = true;
            BlockSteeringButtons = false;
        }

        bool _enableTrash = true;
        public bool EnableTrash
        {
            get
            {
                return _enableTrash;
            }
            set
            {
                // Acts only on a change, so SetActive runs once per real switch.
                if (value != _enableTrash)
                {
                    _enableTrash = value;
                    trashTrans.SetActive(value);
                }
            }
        }

        IEnumerator RunCameraAnim()
        {
            if (!cam)
            {
                cam = CameraSettingsManager.Instance.CarCamera;
            }
            float progress = 0;
            // Start values are captured once so every frame lerps from the same origin.
            float camYaw = cam.yawAngle;
            float camDist = cam.distance;
            float camPitch = cam.pitchAngle;
            // Target camera distance is the world distance from cameraTrans to the vehicle.
            float dist = Vector3.Distance(cameraTrans.position, GameManager.Instance.Vehicle.transform.position);
            CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Free);
            while (progress < 1)
            {
                // progress grows by deltaTime times camAnimSpeed. At speed 1 the blend takes about
                // one second, at speed 2 about half. Lerp clamps the last overshoot to the target.
                progress += Time.deltaTime * camAnimSpeed;
                if (invertCameraRotation)
                {
                    // Subtracting 360 aims at the same heading from the other side. Starting at
                    // yaw 30 with a target of 270, the lerp heads to -90, turning 120 degrees the
                    // other way instead of 240.
                    cam.yawAngle = Mathf.Lerp(camYaw, cameraTrans.localEulerAngles.y - 360, progress);
                }
                else
                {
                    cam.yawAngle = Mathf.Lerp(camYaw, cameraTrans.localEulerAngles.y, progress);
                }
                cam.distance = Mathf.Lerp(camDist, dist, progress);
                cam.pitchAngle = Mathf.Lerp(camPitch, cameraTrans.localEulerAngles.x, progress);

                yield return new WaitForEndOfFrame();
            }
        }

        bool BlockSteeringButtons
        {
            set
            {
                // The transparency component is found lazily; if none exists, this setter does
                // nothing.
                if (!spriteTransparency)
                {
                    spriteTransparency = FindObjectOfType<MakeSpriteTransparentWithGameRecorderState>();
                }
                if (spriteTransparency)
                {
                    if (value)
                    {
                        // True switches to the transparent state; false returns the buttons to the
                        // Recording state.
                        spriteTransparency.SetState(spriteTransparency.stateTransparent);
                    }
                    else
                    {
                        spriteTransparency.SetState(GameStateRecorder.RecorderState.Recording);
                    }
                }
            }
        }
    }
}
