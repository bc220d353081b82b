/*
 * Rewind for a tow object, on the tow object. Each recorded frame fills the next of the preallocated
 * TowObjectRecord slots of a FrameRecordRing. Setting a frame puts the
 * object back into the tow state of the newest frame at or before that time, then into its pose,
 * wheels and velocities (a hooked object keeps its place on the vehicle). Stopping the rewind drops
 * the frames after the stop time and lets the TowObject restart what was running.
 */
using UnityEngine;

public class TowObjectStateRecorder : MonoBehaviour, IObjectStateRecorder
{
	public IObjectState ObjectState
	{
		get { return towObjectState; }
	}

	public float BufferLengthSeconds { get; private set; }

	/// <summary>
	/// Slots per second of buffer. One frame is recorded per played frame, so the whole buffer
	/// length stays recorded up to this frame rate.
	/// </summary>
	public int framesPerSecond = 60;

	private TowObjectState towObjectState;
	private TowObject towObject;
	private Rigidbody myRigidbody;
	private FrameRecordRing ring;

	#region Unity methods
	// Registered in Start, after every Awake: the slots are sized by the object's wheel count.
	void Start()
	{
		if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
		{
			towObject = GetComponent<TowObject>();
			myRigidbody = GetComponent<Rigidbody>();
			GameStateRecorder.Instance.RegisterRecorder(this);
		}
	}

	void OnDestroy()
	{
		if (GameStateRecorder.Instance != null)
		{
			GameStateRecorder.Instance.DeregisterRecorder(this);
		}
	}
	#endregion

	public void InitObject(float bufferLengthSeconds)
	{
		BufferLengthSeconds = bufferLengthSeconds;
		towObjectState = new TowObjectState(Mathf.CeilToInt(bufferLengthSeconds * framesPerSecond), towObject.myWheels.NumberOfWheels);
		ring = new FrameRecordRing(towObjectState.records);
	}

	public void Reset()
	{
		ring.Clear();
	}

	public void StartRewind(float time)
	{
		RecordFrame(time);
	}

	public void StopRewind(float time)
	{
		ring.DropAfter(time);
		towObject.StopRewind();
	}

	public void RecordFrame(float time)
	{
		towObjectState.records[ring.TakeSlot()].SetRecordValue(time, towObject);
	}

	public void SetFrame(float time)
	{
		TowObjectRecord record = towObjectState.records[ring.SlotAt(time)];

		towObject.ReapplyState(record.recordedState);
		towObject.jointConnected = record.jointConnected;

		if (record.recordedState != TowedObjectState.Hooked)
		{
			transform.position = new Vector3(record.bodyPositionX, record.bodyPositionY, record.bodyPositionZ);
			transform.rotation = new Quaternion(record.bodyRotationX, record.bodyRotationY, record.bodyRotationZ, record.bodyRotationW);

			Wheel[] wheels = towObject.myWheels.allWheels;
			for (int i = 0; i < wheels.Length; i++)
			{
				Transform visualWheel = wheels[i].transform.GetChild(0);
				visualWheel.localRotation = new Quaternion(record.wheelsRotationsX[i], record.wheelsRotationsY[i], record.wheelsRotationsZ[i], record.wheelsRotationsW[i]);
				Vector3 wheelPosition = visualWheel.localPosition;
				wheelPosition.y = record.wheelsPositionsY[i];
				visualWheel.localPosition = wheelPosition;
				wheels[i].rpm = record.wheelAngularVelocity[i];
			}
		}

		myRigidbody.velocity = new Vector3(record.velocityX, record.velocityY, record.velocityZ);
		myRigidbody.angularVelocity = new Vector3(record.angularVelocityX, record.angularVelocityY, record.angularVelocityZ);
	}
}
