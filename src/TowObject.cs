/*
 * Drives an object that the player's vehicle picks up and drops, through the TowState values
 * Unitialized, Free, Busy, Hooked and Released. DoAction chooses between hooking and releasing.
 * When the car has a TrailerController, a SpringJoint pulls the object into the trailer body;
 * otherwise a screen fade hides a snap onto the car's anchor. Each sequence runs as one tracked
 * coroutine that blocks player input and restores it at the end. HandleVehicleLoaded must run
 * first: it gathers the car, trailer and anchor references and moves the state to Free. StopRewind
 * and ReapplyState rebuild the physical setup from a recorded state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Gameplay;



public class TowObject : MonoBehaviour
{
	private Transform originalParent;

	private Transform myTransform;
	private Rigidbody myRigidbody;
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	/// <summary>
	/// Backing field for TowState. HandleGameRestart writes it directly, so that reset raises no
	/// TowStateChanged.
	/// </summary>
	private TowedObjectState myState;

	public TowedObjectState TowState
	{
		get { return myState; }
		private set
		{
			// The event fires before the field is stored, so a handler that reads TowState still
			// sees the previous state.
			OnTowStateChanged(myState, value);
			myState = value;
		}
	}

	/// <summary>
	/// Local position of the child AnchorPoint. It serves as the joint's own anchor and as the
	/// start point for measuring the pull distance in ConnectJoint.
	/// </summary>
	private Vector3 myAnchorLocalPosition;

	public GameObject staticColliders;
	private BoxCollider[] myStaticColliders;

	public GameObject slidingColliders;
	private BoxCollider[] mySlidingColliders;
	private TowObjectSlideDown slideDownCollider;

	public float timeToRunCoroutine = 1.5f;

	/// <summary>
	/// True while EnablePlayerInput(false) has blocked input. The pause-menu handlers use it to act
	/// only during a sequence.
	/// </summary>
	private bool active = false;



	public TowObjectWheels myWheels;

	// Hooking up variables
	private Vehicle playerCar;
	private Trailer trailerToHookUpTo;

	private BoxCollider trailerCollider;
	private Vector3 originalTrailerColliderPosition;
	private Vector3 originalTrailerColliderSize;
	private Transform trailerTransform;
	private Transform trailerBodyTransform;

	// Car variables
	private Transform carAnchorPoint;
	private Transform leaveCarAnchorPoint;

	private TouchScreenCarController carController;
	private Rigidbody carAnchorRigidbody;

	// Trailer variables
	private TrailerController trailerController;
	private EmergencyLights towLights;

	private SpringJoint jointToConnectTo;
	
	public float jointSpeed = 0.5f;
	public bool jointConnected = false;
	
	private int defaultLayer;
	private int layerWhenActive;

	/// <summary>
	/// The sequence that StopActiveCoroutine can stop. Sequences set it to null once their state
	/// change is done, so a later stop leaves their closing steps running.
	/// </summary>
	private IEnumerator activeCoroutine;

	public event Action ObjectHookedUp;
	/// <summary>
	/// Hooked objects ride on their static colliders, and the car's emergency lights turn on.
	/// </summary>
	void OnObjectHookedUp()
	{
		TowState = TowedObjectState.Hooked;

		EnableStaticColliders(true);
		SwitchTowLights(true);

		ObjectHookedUp?.Invoke();
	}

	public event Action ObjectReleased;
	void OnObjectReleased()
	{
		TowState = TowedObjectState.Released;

		EnableStaticColliders(true);
		SwitchTowLights(false);

		ObjectReleased?.Invoke();
	}

	public event Action ObjectBusy;
	/// <summary>
	/// Hides the tow button while a sequence runs; DoAction also ignores Busy.
	/// </summary>
	void OnObjectBusy()
	{
		TowState = TowedObjectState.Busy;

		UnregisterFromButton();
		SwitchTowLights(false);

		ObjectBusy?.Invoke();
	}

	public event Action<TowedObjectState, TowedObjectState> TowStateChanged;
	private void OnTowStateChanged(TowedObjectState previousTowState, TowedObjectState newTowState)
	{
		TowStateChanged?.Invoke(previousTowState, newTowState);
	}






	/// <summary>
	/// Collects colliders, wheels, anchor and joint. Without a Rigidbody the component disables
	/// itself before touching the joint.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;

		myStaticColliders = staticColliders.GetComponents<BoxCollider>();

		mySlidingColliders = slidingColliders.GetComponents<BoxCollider>();

		myWheels = GetComponentInChildren<TowObjectWheels>(true);

		TowState = TowedObjectState.Unitialized;

		myRigidbody = GetComponent<Rigidbody>();

		if (myRigidbody == null)
		{
			Debug.LogError("Object has no rigidbody attached!");
			enabled = false;

			return;
		}

		slideDownCollider = GetComponentInChildren<TowObjectSlideDown>(true);

		myAnchorLocalPosition = GetComponentInChildren<AnchorPoint>(true).transform.localPosition;

		jointToConnectTo = GetComponent<SpringJoint>();
		jointToConnectTo.anchor = myAnchorLocalPosition;
		// The joint has no connected body yet, so its connected anchor is given in world space at
		// the object's own position.
		jointToConnectTo.connectedAnchor = myTransform.position;

		// Must do this after getting alllll other variables dependant on rigidbody's rules
		myRigidbody.isKinematic = true;

		defaultLayer = gameObject.layer;
		// Layer given to the colliders while the object is carried by the car.
		layerWhenActive = LayerMask.NameToLayer("Vehicle");
	}

	private void Start()
	{
		// Spawn pose and parent that HandleVehicleLoaded returns the object to.
		startPosition = transform.position;
		startRotation = transform.rotation;

		originalParent = transform.parent;

		if (GameManager.Instance != null)
		{
			GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
			GameManager.Instance.GameRestart += HandleGameRestart;
			GameManager.Instance.GameFinished += HandleGameRestart;
		}

		if (MenuManager.Instance != null)
		{
			MenuManager.Instance.MenuOpened += HandleMenuOpened;
			MenuManager.Instance.MenuClosed += HandleMenuClosed;
		}
	}

	private void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
			GameManager.Instance.GameRestart -= HandleGameRestart;
			GameManager.Instance.GameFinished -= HandleGameRestart;
		}

		if (MenuManager.Instance != null)
		{
			MenuManager.Instance.MenuOpened -= HandleMenuOpened;
			MenuManager.Instance.MenuClosed -= HandleMenuClosed;
		}
	}

	// Reset camera and player if pause is opened during button active
	private void HandleMenuOpened(MenuWindow obj)
	{
		if (!active)
		{
			return;
		}

		// Matches the menu by its GameObject name. Only the pause menu gets touches and camera
		// back during a sequence.
		if (obj.name == "PauseMenu")
		{
			DragObserver.BlockTouches = false;
			DragObserver.Instance.Cam.enabled = true;
		}
	}

	// Reset cameras and player when menu closes
	private void HandleMenuClosed()
	{
		DragObserver.BlockTouches = true;
		DragObserver.Instance.Cam.enabled = false;
	}

	/// <summary>
	/// Subscribed to MenuClosed. When the pause menu closes mid-sequence, it blocks touches and the
	/// drag camera again.
	/// </summary>
	private void HandleMenuClosed(MenuWindow obj)
	{
		if (!active)
		{
			return;
		}

		if (obj.name == "PauseMenu")
		{
			HandleMenuClosed();
		}
	}

	/// <summary>
	/// Puts the object back at its spawn pose with physics frozen, then looks up the current car,
	/// trailer and anchors. Each early return leaves the state Unitialized, so DoAction ignores the
	/// object.
	/// </summary>
	void HandleVehicleLoaded()
	{
		TowState = TowedObjectState.Unitialized;

		SetParent(originalParent, false);
		myTransform.position = startPosition;
		myTransform.rotation = startRotation;

		EnableStaticColliders(true);
		SetLayer(defaultLayer);

		slideDownCollider.EnableCollider(false);

		StopActiveCoroutine();

		DisableRigidbody();
		DisconnectJoint();

		if (GameManager.Instance != null)
		{
			playerCar = GameManager.Instance.Vehicle;
			trailerToHookUpTo = GameManager.Instance.Trailer;
		}

		if (playerCar == null)
		{
			Debug.LogError("No car to hook up to!");
			enabled = false;

			return;
		}

		trailerController = playerCar.GetComponentInParent<TrailerController>();

		if (trailerToHookUpTo != null && trailerController != null)
		{
			trailerTransform = trailerToHookUpTo.transform;

			trailerCollider = trailerTransform.GetComponentInChildren<BoxCollider>(true);
			
			if (trailerCollider != null)
			{
				originalTrailerColliderPosition = trailerCollider.transform.position;
				originalTrailerColliderSize = trailerCollider.size;
			}

			myWheels.Init(trailerTransform);
			// The trailer body is taken as the first child of the trailer's first child.
			trailerBodyTransform = trailerTransform.GetChild(0).GetChild(0);
		}
		else
		{
			// With no trailer path, the joint component is removed.
			Destroy(jointToConnectTo);
		}

		carController = playerCar.GetComponentInChildren<TouchScreenCarController>(true);

		myWheels.SetWheelActive(false);

		// The anchor is searched under the car's parent, so the car needs a parent transform.
		AnchorPoint anchorPoint = playerCar.transform.parent.GetComponentInChildren<AnchorPoint>(true);
		if (anchorPoint != null)
		{
			carAnchorPoint = anchorPoint.transform;
			carAnchorRigidbody = anchorPoint.GetComponent<Rigidbody>();

			if (trailerController == null && carAnchorPoint.childCount > 0)
			{
				// Drop point used by FadeThenMove when releasing without a trailer.
				leaveCarAnchorPoint = carAnchorPoint.GetChild(0);
			}
		}
		else
		{
			Debug.LogError("No anchor to connect to!");
			enabled = false;

			return;
		}

		towLights = playerCar.GetComponentInChildren<EmergencyLights>(true);

		TowState = TowedObjectState.Free;
	}

	// If game restarted during animation - reset to sane state
	void HandleGameRestart()
	{
		if (myState == TowedObjectState.Hooked)
		{
			ReturnSlideDownCollider();
			SetLayer(defaultLayer);
			ReturnWheelsToObject();
			ReturnTrailerCollider();
			
			// Assigning parent directly keeps the current world pose.
			transform.parent = originalParent;
		}

		if (active)
		{
			EnablePlayerInput(true);
		}

		StopActiveCoroutine();
		myState = TowedObjectState.Unitialized;
	}

	void SwitchTowLights(bool val)
	{
		if (towLights != null)
		{
			towLights.SwitchEmergencyLights(val);
		}
	}

	void SetActiveCoroutine(IEnumerator newActiveCoroutine, bool runCoroutine = true)
	{
		activeCoroutine = newActiveCoroutine;

		if (runCoroutine)
		{
			StartCoroutine(activeCoroutine);
		}
	}

	void StopActiveCoroutine()
	{
		if (activeCoroutine != null)
		{
			StopCoroutine(activeCoroutine);
			activeCoroutine = null;
		}
	}

	void AssignWheelsToTrailer()
	{
		if (trailerController != null)
		{
			myWheels.SetWheelActive(false);
			myWheels.AssignWheelsToTrailer();
		}
	}

	void ReturnWheelsToObject()
	{
		if (trailerController != null)
		{
			myWheels.ReturnWheelsToObject();
			myWheels.SetWheelActive(true);
		}
	}

	/// <summary>
	/// Sets jointConnected even when no joint is touched; FadeThenMove reads that flag to choose
	/// hook or release.
	/// </summary>
	void ConnectJoint()
	{
		if (trailerController != null && jointToConnectTo != null)
		{
			if (carAnchorRigidbody != null)
			{
				jointToConnectTo.connectedBody = carAnchorRigidbody;
			}

			jointToConnectTo.connectedAnchor = myTransform.InverseTransformPoint(carAnchorPoint.position);
			// Max distance starts at the current gap between the two anchors. For example, anchors
			// 3 units apart give 3, which CutDistanceShort then lowers.
			jointToConnectTo.maxDistance = Vector3.Distance(myTransform.TransformPoint(myAnchorLocalPosition), carAnchorPoint.position);
		}
		jointConnected = true;
	}

	void DisconnectJoint()
	{
		if (trailerController != null && jointToConnectTo != null)
		{
			jointToConnectTo.connectedBody = null;
			// With an unlimited max distance the spring never pulls. The connected anchor goes
			// back to a world point, since no body is attached.
			jointToConnectTo.maxDistance = float.MaxValue;
			jointToConnectTo.connectedAnchor = myTransform.TransformPoint(jointToConnectTo.anchor);
		}
		jointConnected = false;
	}

	void EnableRigidbody()
	{
		if (myRigidbody == null)
		{
			return;
		}

		myRigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
		// Continuous detection is used while the object moves under physics.
		myRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		myRigidbody.isKinematic = false;
	}

	void DisableRigidbody()
	{
		if (myRigidbody == null)
		{
			return;
		}

		myRigidbody.isKinematic = true;
		myRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		myRigidbody.interpolation = RigidbodyInterpolation.None;
	}

	void SetParent(Transform newParent, bool resetTransformPosRot = true)
	{
		myTransform.SetParent(newParent);

		if (resetTransformPosRot)
		{
			ResetTransformPosRot();
		}
	}

	void ResetTransformPosRot()
	{
		myTransform.localRotation = Quaternion.identity;
		myTransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Centres the object across the trailer (x = 0), sets its height to the first child of the
	/// trailer body, keeps z and clears rotation. It runs after parenting into the trailer body.
	/// </summary>
	void ResetObjectsPositionInTrailer()
	{
		if (trailerController != null)
		{
			Vector3 positionInTrailer = myTransform.localPosition;
			positionInTrailer.x = 0;

			if (trailerBodyTransform != null)
			{
				positionInTrailer.y = trailerBodyTransform.GetChild(0).localPosition.y;
			}

			transform.localPosition = positionInTrailer;
			transform.localRotation = Quaternion.identity;
		}
	}

	void SetSlideDownCollider()
	{
		if (slideDownCollider != null && trailerController != null)
		{
			slideDownCollider.SetSlide(originalParent);
			slideDownCollider.EnableCollider(true);
		}
	}

	void ReturnSlideDownCollider()
	{
		if (slideDownCollider != null && trailerController != null)
		{
			slideDownCollider.ReturnSlide(myTransform);
			slideDownCollider.EnableCollider(false);
		}
	}

	void SetLayer(int layer)
	{
		SetLayer(myStaticColliders, layer);
		SetLayer(mySlidingColliders, layer);
	}

	void SetLayer(BoxCollider[] arrayToChange, int layer)
	{
		if (arrayToChange == null || arrayToChange.Length == 0)
		{
			return;
		}

		for (int i = 0; i < arrayToChange.Length; i++)
		{
			arrayToChange[i].gameObject.layer = layer;
		}
	}

	void SetTrailerCollider()
	{
		if (trailerCollider != null)
		{
			// Copies the pose, centre and size of the first static collider onto the trailer's
			// collider, so at least one static collider is required.
			trailerCollider.transform.position = myStaticColliders[0].transform.position;
			trailerCollider.transform.rotation = myStaticColliders[0].transform.rotation;
			trailerCollider.center = myStaticColliders[0].center;
			trailerCollider.size = myStaticColliders[0].size;
			trailerCollider.enabled = true;
		}
	}

	void ReturnTrailerCollider()
	{
		if (trailerCollider != null)
		{
			trailerCollider.enabled = false;
			// Restores the saved size and position; rotation goes to identity.
			trailerCollider.size = originalTrailerColliderSize;
			trailerCollider.transform.position = originalTrailerColliderPosition;
			trailerCollider.transform.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Static and sliding colliders are kept opposite: enabling one set disables the other. The
	/// parameter hides the field of the same name.
	/// </summary>
	void EnableStaticColliders(bool active)
	{
		for (int i = 0; i < myStaticColliders.Length; i++)
		{
			myStaticColliders[i].enabled = active;
		}

		for (int i = 0; i < mySlidingColliders.Length; i++)
		{
			mySlidingColliders[i].enabled = !active;
		}
	}

	void EnablePlayerInput(bool val)
	{
		// Blocking input marks a sequence as active.
		active = !val;

		if (trailerController != null)
		{
			// The drag camera is switched only on the trailer path.
			DragObserver.Instance.Cam.enabled = val;
		}

		DragObserver.BlockTouches = !val;
		carController.canDrive = val;
		PlayerInput.Instance.IsEnabled = val;

		if (val)
		{
			ExtendableCheckpoint.RefreshCarGearStick();
		}
	}

	// Hooking up functions - button show/hide
	public void SignUpToButton()
	{
		if (TowGUIButton.Instance != null)
		{
			TowGUIButton.Instance.ShowButton(this);
		}
	}

	public void UnregisterFromButton()
	{
		if (TowGUIButton.Instance != null)
		{
			TowGUIButton.Instance.HideButton(this);
		}
	}

	public void DoAction()
	{
		// Hooked leads to a release, and Free or Released lead to a hook.
		if (TowState != TowedObjectState.Unitialized && TowState != TowedObjectState.Busy)
		{
			if (TowState == TowedObjectState.Hooked)
			{
				ReleaseHook();
				return;
			}

			HookUp();
			return;
		}
	}

	// Hooking up functions - actual logic
	void HookUp()
	{
		// The rigidbody becomes dynamic so the joint can pull it, and the pull shrinks toward
		// distance 0.
		if (trailerController != null)
		{
			trailerController.EnableTrailer(true);
			EnableRigidbody();
			
			ConnectJoint();
			OnObjectBusy();

			SetActiveCoroutine(CutDistanceShort(0), true);
		}
		else
		{
			ConnectJoint();
			// FadeThenMove marks the object Busy itself.
			SetActiveCoroutine(FadeThenMove(timeToRunCoroutine), true);
		}
	}

	void ReleaseHook()
	{
		if (trailerController != null)
		{
			ReturnWheelsToObject();

			// Keeps the world pose so the drop starts where the object sits in the trailer.
			SetParent(originalParent, false);

			OnObjectBusy();
			SetActiveCoroutine(WaitForCarToDrop(timeToRunCoroutine), true);
		}
		else
		{
			// Clearing jointConnected makes FadeThenMove take its drop branch.
			DisconnectJoint();
			SetActiveCoroutine(FadeThenMove(timeToRunCoroutine), true);
		}
	}

	IEnumerator CutDistanceShort(float distanceToGoFor)
	{
		EnablePlayerInput(false);
		
		SetLayer(layerWhenActive);
		EnableStaticColliders(true);
		
		// After a one-second pause, each physics step lowers max distance by fixedDeltaTime times
		// jointSpeed. For example, 0.02 × 0.5 = 0.01 per step, so 3 units take 300 steps, about 6
		// seconds. The last step is clamped to the target.
		yield return new WaitForSeconds(1);

		float currentDistance = jointToConnectTo.maxDistance;
		while (currentDistance > distanceToGoFor)
		{
			currentDistance -= Time.fixedDeltaTime * jointSpeed;
			if (currentDistance < distanceToGoFor)
			{
				currentDistance = distanceToGoFor;
			}

			jointToConnectTo.maxDistance = currentDistance;
			yield return new WaitForFixedUpdate();
		}
		
		DisableRigidbody();
		
		SetParent(trailerBodyTransform, false);
		
		// Waits one physics step after reparenting, then sets the local pose inside the trailer.
		yield return new WaitForFixedUpdate();
		ResetObjectsPositionInTrailer();

		AssignWheelsToTrailer();
		OnObjectHookedUp();
		activeCoroutine = null;

		// One second after Hooked, the trailer takes over the collision box, input returns and the
		// joint is released.
		yield return new WaitForSeconds(1);
		SetTrailerCollider();
		EnablePlayerInput(true);
		DisconnectJoint();
	}

	IEnumerator WaitForCarToDrop(float timeToWaitForDrop)
	{
		// The trailer collider goes away first. After one second the object switches to sliding
		// colliders and the slide-down surface, and the trailer is disabled.
		myRigidbody.isKinematic = false;
		EnablePlayerInput(false);

		ReturnTrailerCollider();

		yield return new WaitForSeconds(1);

		SetLayer(defaultLayer);
		EnableStaticColliders(false);
		SetSlideDownCollider();

		trailerController.EnableTrailer(false);

		yield return new WaitForFixedUpdate();

		EnableRigidbody();

		// The object falls under physics for timeToWaitForDrop seconds, then is frozen and marked
		// Released.
		yield return new WaitForSeconds(timeToWaitForDrop);

		DisableRigidbody();
		ReturnSlideDownCollider();

		activeCoroutine = null;
		OnObjectReleased();

		yield return new WaitForSeconds(1);
		EnablePlayerInput(true);
	}

	IEnumerator FadeThenMove(float timeToFade)
	{
		EnablePlayerInput(false);
		OnObjectBusy();

		if (AnimationManager.Instance != null)
		{
			AnimationManager.Instance.PlayFadout(timeToFade);
		}

		// The move happens two thirds into the fade, in unscaled time: 1.5 gives 1.0 second.
		yield return new WaitForSecondsRealtime(timeToFade - timeToFade / 3);

		if (jointConnected)
		{
			SetLayer(layerWhenActive);
			// Snaps to the car anchor with a zero local pose.
			SetParent(carAnchorPoint);
		}
		else
		{
			// Takes the drop point's pose for one physics step, then returns to the original
			// parent with that world pose. There it falls with physics and active wheels.
			SetParent(leaveCarAnchorPoint);

			yield return new WaitForFixedUpdate();

			SetParent(originalParent, false);
			SetLayer(defaultLayer);
			EnableRigidbody();

			myWheels.SetWheelActive(true);
		}

		// Waits half the fade time in scaled time; with 1.5 that is 0.75 seconds.
		yield return new WaitForSeconds(timeToFade / 2);

		if (jointConnected)
		{
			OnObjectHookedUp();
			DisconnectJoint();
		}
		else
		{
			if (!jointConnected)
			{
				myWheels.SetWheelActive(false);
			}

			yield return new WaitForSeconds(timeToFade / 2);
			DisableRigidbody();
			OnObjectReleased();
		}

		EnablePlayerInput(true);
	}






	// Rewind functions
	public void StopRewind()
	{
		StopActiveCoroutine();

		// A restarted Busy sequence re-enables input itself when it finishes.
		if (active && TowState != TowedObjectState.Busy)
		{
			EnablePlayerInput(true);
		}

		if (TowState == TowedObjectState.Hooked)
		{
			SetTrailerCollider();
		}
		else if (TowState == TowedObjectState.Busy)
		{
			if (trailerController != null)
			{
				ReturnTrailerCollider();

				if (jointConnected)
				{
					trailerController.EnableTrailer(true);
					SetLayer(defaultLayer);
					EnableStaticColliders(true);
					ReturnSlideDownCollider();
					ConnectJoint();

					SetActiveCoroutine(CutDistanceShort(0), true);
					OnObjectBusy();
				}
				else
				{
					SetActiveCoroutine(WaitForCarToDrop(timeToRunCoroutine), true);
					OnObjectBusy();
				}
			}
			else
			{
				SetActiveCoroutine(FadeThenMove(timeToRunCoroutine), true);
			}
		}
		else
		{
			ReturnTrailerCollider();
		}
	}

	/// <summary>
	/// Applies a recorded state's colliders, parent, physics and joint at once, without coroutines,
	/// and only when it differs from the current state.
	/// </summary>
	public void ReapplyState(TowedObjectState newState)
	{
		if (myState != newState)
		{
			if (newState == TowedObjectState.Hooked)
			{
				SetLayer(layerWhenActive);
				if (trailerController != null)
				{
					trailerController.EnableTrailer(true);
					SetParent(trailerBodyTransform, false);
					ReturnSlideDownCollider();
					ResetObjectsPositionInTrailer();
					AssignWheelsToTrailer();

					SetTrailerCollider();
				}
				else
				{
					SetParent(carAnchorPoint);
				}

				DisableRigidbody();
				OnObjectHookedUp();
			}
			else if (newState == TowedObjectState.Busy)
			{
				if (trailerController != null)
				{
					ReturnTrailerCollider();
					ReturnWheelsToObject();
				}

				SetParent(originalParent, false);
				
				if (trailerController != null)
					EnableRigidbody();
				
				// myState still holds the previous state here. Coming from Free means a hook was
				// under way, so the joint is reconnected; otherwise a release was under way and
				// the slide is set.
				if (myState == TowedObjectState.Free)
				{
					if (trailerController != null)
						trailerController.EnableTrailer(true);

					SetLayer(defaultLayer);
					EnableStaticColliders(true);
					ReturnSlideDownCollider();
					ConnectJoint();
				}
				else
				{
					if (trailerController != null)
						trailerController.EnableTrailer(false);

					SetLayer(defaultLayer);
					
					if (trailerController != null)
						EnableStaticColliders(false);

					SetSlideDownCollider();

					DisconnectJoint();
				}
				OnObjectBusy();
			}
			else if (newState == TowedObjectState.Released || newState == TowedObjectState.Free)
			{
				SetLayer(defaultLayer);
				ReturnSlideDownCollider();
				SetParent(originalParent, false);
				
				DisableRigidbody();
				DisconnectJoint();
				EnableStaticColliders(true);
				
				if (trailerController != null)
				{
					ReturnTrailerCollider();
					trailerController.EnableTrailer(false);
				}
					
				if (newState == TowedObjectState.Released)
				{
					OnObjectReleased();
				}
			}

			// Setting TowState raises TowStateChanged with the old and new states.
			TowState = newState;
		}
	}
}
