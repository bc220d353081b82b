/*
 * Rewind for a tow object, on the tow object. Each recorded frame fills the next of the preallocated
 * TowObjectRecord slots, used as a ring (the oldest frame is overwritten). Setting a frame puts the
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
	private int nextSlot;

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
		nextSlot = 0;
	}

	public void Reset()
	{
		foreach (TowObjectRecord record in towObjectState.records)
		{
			record.FrameTime = -1;
		}
		nextSlot = 0;
	}

	public void StartRewind(float time)
	{
		RecordFrame(time);
	}

	public void StopRewind(float time)
	{
		TowObjectRecord[] records = towObjectState.records;
		for (int slot = SlotBefore(nextSlot); records[slot].FrameTime > time; slot = SlotBefore(slot))
		{
			records[slot].FrameTime = -1;
			nextSlot = slot;
		}

		towObject.StopRewind();
	}

	public void RecordFrame(float time)
	{
		towObjectState.records[nextSlot].SetRecordValue(time, towObject);
		nextSlot = (nextSlot + 1) % towObjectState.records.Length;
	}

	public void SetFrame(float time)
	{
		TowObjectRecord[] records = towObjectState.records;
		int slot = SlotBefore(nextSlot);
		// Back from the newest frame; a time before the oldest frame gets the oldest.
		for (int i = 1; i < records.Length && records[slot].FrameTime > time && records[SlotBefore(slot)].FrameTime >= 0; i++)
		{
			slot = SlotBefore(slot);
		}
		TowObjectRecord record = records[slot];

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

	int SlotBefore(int slot)
	{
		return (slot + towObjectState.records.Length - 1) % towObjectState.records.Length;
	}
}
