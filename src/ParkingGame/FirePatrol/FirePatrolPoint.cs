/*
 * A fire spot in a level. While active it plays its fire particles and shows a scrolling parking
 * marker. The FirePatrolPointTrigger reports the vehicle entering and leaving, Update checks
 * whether the vehicle has stopped inside, and the first stop raises ParkingStarted and turns on
 * the water cannon. FinishParking or any deactivation stops the particles, hides the marker and
 * clears the parking state through Reset. It also saves and restores, through the LevelElement
 * parameter dictionary, additionalTime and the local transforms of its fire, parking spot, camera
 * and fire-and-smoke child objects.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ParkingGame.CustomAddons;
using ParkingGame.Gameplay;
using ParkingGame.Levels;

namespace ParkingGame.FirePatrol
{
    public class FirePatrolPoint : LevelElement
    {
        public Transform fireParticles;
        public float additionalTime;

        [Tooltip("Transform where player should park")]
        public Transform parkingSpot;
        public Transform cameraTrans;
        public Transform waterHit;
        public bool invertCameraRotation = false;

        public GameObject[] fireAndSmokeElements;

        [SerializeField]
        private GameObject parkingSpotModel;

        [SerializeField]
        private float pointAnimationSpeed;

        [SerializeField]
        private FirePatrolPointTrigger firePatrolPointTrigger;

        /// <summary>
        /// Raised once per activation, when the vehicle first comes to rest inside the zone; the
        /// argument is this point.
        /// </summary>
        public event Action<FirePatrolPoint> ParkingStarted;

        private void OnParkingStarted()
        {
            if (ParkingStarted != null)
            {
                ParkingStarted(this);
            }
        }

        /// <summary>
        /// True only while active, inside the zone and with a vehicle velocity below 0.1;
        /// recomputed every frame in Update.
        /// </summary>
        public bool IsStoppedInParkingZone { get; private set; }

        /// <summary>
        /// Latches after the first stop so ParkingStart runs only once; cleared only by Reset.
        /// </summary>
        bool wasParkingStarted;

        public bool IsInParkingZone { get; private set; }

        /// <summary>
        /// Collected once in Awake, including inactive children, so EnableParticles can toggle them
        /// all later.
        /// </summary>
        ParticleSystem[] particles;
        /// <summary>
        /// The shared material is scrolled directly, so the offset is seen by every renderer that
        /// uses this material.
        /// </summary>
        Material parkingSpotMaterial;
        Vector2 animOffset;

        private WaterCannonController waterCannon;


        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (firePatrolPointTrigger != null)
            {
                firePatrolPointTrigger.VehicleEnter -= FirePatrolPointTrigger_VehicleEnter;
                firePatrolPointTrigger.VehicleExit -= FirePatrolPointTrigger_VehicleExit;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            particles = GetComponentsInChildren<ParticleSystem>(true);
            parkingSpotMaterial = parkingSpotModel.GetComponent<Renderer>().sharedMaterial;

            // isActive starts true, so this assignment goes through the setter: the particles
            // stop, the marker hides and Reset clears the state, leaving the point inactive until
            // something activates it.
            IsActive = false;
        }                
        
        void Start()
        {
            // Trigger handlers are added in Start and removed in OnDestroy, which null-checks the
            // trigger.
            firePatrolPointTrigger.VehicleEnter += FirePatrolPointTrigger_VehicleEnter;
            firePatrolPointTrigger.VehicleExit += FirePatrolPointTrigger_VehicleExit;
        }

        /// <summary>
        /// Called on deactivation and from ResetObjectState; Unity also calls a method with this
        /// name in the editor when the component is added or reset. Setting IsActive to false here
        /// does not recurse, because the setter only acts when the value changes.
        /// </summary>
        void Reset()
        {
            IsActive = false;
            animOffset = Vector2.zero;

            firePatrolPointTrigger.Reset();

            IsInParkingZone = false;
            IsStoppedInParkingZone = false;
            wasParkingStarted = false;
        }

        void Update()
        {
            if (IsActive == true)
            {
                if (ParkingSpotEnabled)
                {
                    // The offset is applied before it advances, so the material shows last frame's
                    // value. With speed 0.5 and a 0.02 s delta, the offset grows 0.01 per frame,
                    // and at 1.005 it wraps to 0.005, which keeps it within -1 to 1.
                    parkingSpotMaterial.mainTextureOffset = animOffset;
                    animOffset.y += pointAnimationSpeed * Time.smoothDeltaTime;

                    if (animOffset.y > 1)
                    {
                        animOffset.y--;
                    }
                    else if (animOffset.y < -1)
                    {
                        animOffset.y++;
                    }
                }

                if (IsInParkingZone)
                {
                    // Re-evaluated each frame while inside, so moving off again clears the flag;
                    // parking starts only on the first frame it is true.
                    IsStoppedInParkingZone = GameManager.Instance.Vehicle.Velocity < 0.1f;

                    if (IsStoppedInParkingZone && !wasParkingStarted)
                    {
                        ParkingStart();
                    }
                }
                else
                {
                    IsStoppedInParkingZone = false;
                }
            }
            
        }

        void ParkingStart()
        {
            wasParkingStarted = true;
            EnableWaterCannon = true;

            OnParkingStarted();
        }

        public void FinishParking()
        {
            IsActive = false;
        }

        void FirePatrolPointTrigger_VehicleExit()
        {
            if (IsActive)
            {
                // Leaving while still active brings the marker back; after FinishParking it stays
                // hidden.
                ParkingSpotEnabled = true;
            }

            IsInParkingZone = false;
        }

        void FirePatrolPointTrigger_VehicleEnter()
        {
            // Entering hides the marker whether or not the point is active.
            ParkingSpotEnabled = false;
            IsInParkingZone = true;
        }

        bool enableParkingSpot = true;
        bool ParkingSpotEnabled
        {
            get
            {
                return enableParkingSpot;
            }
            set
            {
                enableParkingSpot = value;
                // Setting both here keeps the flag and the model's active state in step.
                parkingSpotModel.SetActive(value);
            }
        }

        private bool isActive = true;
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                // Acts only on a change: activating plays the particles and shows the marker,
                // while deactivating stops them, hides the marker and calls Reset.
                if (value != isActive)
                {
                    isActive = value;

                    EnableParticles(isActive);
                    ParkingSpotEnabled = value;

                    if (isActive == false)
                    {
                        Reset();
                    }
                }                
            }
        }

        bool particlesEnabled = true;
        public void EnableParticles(bool _enable)
        {
            if (particlesEnabled != _enable)
            {
                particlesEnabled = _enable;

                foreach (ParticleSystem ps in particles)
                {
                    // Only systems whose objects are active in the hierarchy are played; disabling
                    // stops all of them and also turns the water cannon off.
                    if (_enable) { 
                        if (ps.gameObject.activeInHierarchy) ps.Play();
                    } else {
                        ps.Stop();
                    }
                }

                if (_enable == false) EnableWaterCannon = false;
            }
        }

        bool _enableWaterCannon = false;
        private bool EnableWaterCannon
        {
            set
            {
                // Acts only on a change. Turning on shows the wait message. Either way, the
                // controller is found once with FindObjectOfType, cached, and told to run with the
                // inverse of the new state, the hit point, the camera transform and the inversion
                // flag. If no controller exists, an error is logged and nothing runs.
                if (_enableWaterCannon != value)
                {
                    _enableWaterCannon = value;

                    if (_enableWaterCannon == true)
                    {
                        MessageDisplayManager.Instance.DisplayMessage("WAIT TO EXTINGUISH FIRE", new MessageStyle(Color.white, true, MessageIcon.None), 0.25f, 1.0f);
                    }

                    if (!waterCannon) {
                        waterCannon = GameObject.FindObjectOfType<WaterCannonController>();
                    }
                    
                    if (waterCannon)
                    {
                        waterCannon.RunCannonAnimation(waterHit, !value, cameraTrans, invertCameraRotation);
                    } else {
                        Debug.LogError("<<<<< Add WaterCannonController to your vehice !!! >>>>>");
                    }
                }
            }
        }

        #region save/load
        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();

            if (elementParameters == null)
            {
                elementParameters = new Dictionary<object, object>();
            }

            // Each value is stored as a boxed float under its own key, one key per axis; the
            // loader unboxes them with (float), so the stored type must stay float.
            elementParameters["fireParticlesPositionX"] = fireParticles.localPosition.x;
            elementParameters["fireParticlesPositionY"] = fireParticles.localPosition.y;
            elementParameters["fireParticlesPositionZ"] = fireParticles.localPosition.z;

            elementParameters["fireParticlesRotationX"] = fireParticles.localEulerAngles.x;
            elementParameters["fireParticlesRotationY"] = fireParticles.localEulerAngles.y;
            elementParameters["fireParticlesRotationZ"] = fireParticles.localEulerAngles.z;

            elementParameters["parkingSpotPositionX"] = parkingSpot.localPosition.x;
            elementParameters["parkingSpotPositionY"] = parkingSpot.localPosition.y;
            elementParameters["parkingSpotPositionZ"] = parkingSpot.localPosition.z;

            elementParameters["parkingSpotRotationX"] = parkingSpot.localEulerAngles.x;
            elementParameters["parkingSpotRotationY"] = parkingSpot.localEulerAngles.y;
            elementParameters["parkingSpotRotationZ"] = parkingSpot.localEulerAngles.z;

            elementParameters["cameraTransPositionX"] = cameraTrans.localPosition.x;
            elementParameters["cameraTransPositionY"] = cameraTrans.localPosition.y;
            elementParameters["cameraTransPositionZ"] = cameraTrans.localPosition.z;

            elementParameters["cameraTransRotationX"] = cameraTrans.localEulerAngles.x;
            elementParameters["cameraTransRotationY"] = cameraTrans.localEulerAngles.y;
            elementParameters["cameraTransRotationZ"] = cameraTrans.localEulerAngles.z;

            elementParameters["additionalTime"] = additionalTime;

            // Keys embed the array index, as in "fireAndSmokeElements2PositionX". A null slot
            // writes no keys for its index. "enabled" records activeInHierarchy, so an element
            // under an inactive parent is saved as disabled.
            for (int i = 0; i < fireAndSmokeElements.Length; i++)
            {
                if (fireAndSmokeElements[i] == null)
                {
                    Debug.Log("Missing Element !!!!");
                    continue;
                }

                elementParameters["fireAndSmokeElements" + i.ToString() + "PositionX"] = fireAndSmokeElements[i].transform.localPosition.x;
                elementParameters["fireAndSmokeElements" + i.ToString() + "PositionY"] = fireAndSmokeElements[i].transform.localPosition.y;
                elementParameters["fireAndSmokeElements" + i.ToString() + "PositionZ"] = fireAndSmokeElements[i].transform.localPosition.z;

                elementParameters["fireAndSmokeElements" + i.ToString() + "RotationX"] = fireAndSmokeElements[i].transform.localEulerAngles.x;
                elementParameters["fireAndSmokeElements" + i.ToString() + "RotationY"] = fireAndSmokeElements[i].transform.localEulerAngles.y;
                elementParameters["fireAndSmokeElements" + i.ToString() + "RotationZ"] = fireAndSmokeElements[i].transform.localEulerAngles.z;

                elementParameters["fireAndSmokeElements" + i.ToString() + "enabled"] = fireAndSmokeElements[i].activeInHierarchy;
            }

        }

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();

            if (elementParameters != null)
            {
                // These fixed keys are read without a guard, so each must be present in the
                // dictionary; only the per-element reads below are wrapped in try/catch.
                fireParticles.localPosition = new Vector3(
                    (float)elementParameters["fireParticlesPositionX"],
                    (float)elementParameters["fireParticlesPositionY"],
                    (float)elementParameters["fireParticlesPositionZ"]);

                fireParticles.localEulerAngles = new Vector3(
                    (float)elementParameters["fireParticlesRotationX"],
                    (float)elementParameters["fireParticlesRotationY"],
                    (float)elementParameters["fireParticlesRotationZ"]);

                parkingSpot.localPosition = new Vector3(
                    (float)elementParameters["parkingSpotPositionX"],
                    (float)elementParameters["parkingSpotPositionY"],
                    (float)elementParameters["parkingSpotPositionZ"]);

                parkingSpot.localEulerAngles = new Vector3(
                    (float)elementParameters["parkingSpotRotationX"],
                    (float)elementParameters["parkingSpotRotationY"],
                    (float)elementParameters["parkingSpotRotationZ"]);

                cameraTrans.localPosition = new Vector3(
                    (float)elementParameters["cameraTransPositionX"],
                    (float)elementParameters["cameraTransPositionY"],
                    (float)elementParameters["cameraTransPositionZ"]);

                cameraTrans.localEulerAngles = new Vector3(
                    (float)elementParameters["cameraTransRotationX"],
                    (float)elementParameters["cameraTransRotationY"],
                    (float)elementParameters["cameraTransRotationZ"]);

                additionalTime = (float)elementParameters["additionalTime"];

                // Wraps the camera yaw into 0 to 360: -90 gives -90 % 360 = -90, then 270, and 450
                // gives 90.
                Vector3 cameraAngles = cameraTrans.localEulerAngles;
                cameraAngles.y = cameraAngles.y % 360f;
                if (cameraAngles.y < 0)
                    cameraAngles.y += 360f;

                cameraTrans.localEulerAngles = cameraAngles;

                Vector3 elementPosition = Vector3.zero;
                Vector3 elementAngles = Vector3.zero;

                for (int i = 0; i < fireAndSmokeElements.Length; i++)
                {
                    if (fireAndSmokeElements[i] == null)
                    {
                        Debug.Log("Missing Element !!!!");
                        continue;
                    }

                    // A missing key or wrong type for one element is logged and the loop moves on.
                    // Values assigned before the failure stay, so an element can end up with its
                    // position restored but not its rotation.
                    try
                    {
                        elementPosition.x = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "PositionX"];
                        elementPosition.y = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "PositionY"];
                        elementPosition.z = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "PositionZ"];
                        fireAndSmokeElements[i].transform.localPosition = elementPosition;

                        elementAngles.x = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "RotationX"];
                        elementAngles.y = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "RotationY"];
                        elementAngles.z = (float)elementParameters["fireAndSmokeElements" + i.ToString() + "RotationZ"];
                        fireAndSmokeElements[i].transform.localEulerAngles = elementAngles;

                        fireAndSmokeElements[i].SetActive((bool)elementParameters["fireAndSmokeElements" + i.ToString() + "enabled"]);
                    }
                    catch
                    {
                        Debug.Log(">>> missing " + i + "fireAndSmokeElements ");
                    }
                }
            }
        }
        #endregion

        public override void ResetObjectState()
        {
            base.ResetObjectState();

            // Clears the parking state and deactivates the point after the base reset.
            Reset();
        }
    }
}
