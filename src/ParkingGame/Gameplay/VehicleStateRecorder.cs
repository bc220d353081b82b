/*
 * Rewind for the player's vehicle, trailers included; GameManager registers one for the vehicle it
 * spawns. Each recorded frame keeps the local pose of every transform of the vehicle in the next
 * slot of a FrameRecordRing. Setting a frame puts the vehicle into the pose of the newest frame at
 * or before that time; stopping the rewind drops the frames after the stop time and takes the
 * vehicle as standing where the rewind left it.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class VehicleStateRecorder : IObjectStateRecorder
	{
		public class VehicleRecord : IFrameRecord
		{
			public float FrameTime { get; set; }
			public Vector3[] positions;
			public Quaternion[] rotations;
		}

		public class VehicleState : IObjectState
		{
			public VehicleRecord[] records;
		}

		public IObjectState ObjectState
		{
			get { return vehicleState; }
		}

		public float BufferLengthSeconds { get; private set; }

		/// <summary>
		/// Slots per second of buffer, one frame recorded per played frame.
		/// </summary>
		private const int FramesPerSecond = 60;

		private readonly Vehicle vehicle;
		private readonly Transform[] vehicleTransforms;
		private VehicleState vehicleState;
		private FrameRecordRing ring;

		public VehicleStateRecorder(Vehicle vehicle, Transform[] vehicleTransforms)
		{
			this.vehicle = vehicle;
			this.vehicleTransforms = vehicleTransforms;
		}

		public void InitObject(float bufferLengthSeconds)
		{
			BufferLengthSeconds = bufferLengthSeconds;
			vehicleState = new VehicleState();
			vehicleState.records = new VehicleRecord[Mathf.CeilToInt(bufferLengthSeconds * FramesPerSecond)];
			for (int i = 0; i < vehicleState.records.Length; i++)
			{
				vehicleState.records[i] = new VehicleRecord();
				vehicleState.records[i].positions = new Vector3[vehicleTransforms.Length];
				vehicleState.records[i].rotations = new Quaternion[vehicleTransforms.Length];
			}
			ring = new FrameRecordRing(vehicleState.records);
			ring.Clear();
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
			vehicle.ResetMotion();
		}

		public void RecordFrame(float time)
		{
			VehicleRecord record = vehicleState.records[ring.TakeSlot()];
			record.FrameTime = time;
			for (int i = 0; i < vehicleTransforms.Length; i++)
			{
				record.positions[i] = vehicleTransforms[i].localPosition;
				record.rotations[i] = vehicleTransforms[i].localRotation;
			}
		}

		public void SetFrame(float time)
		{
			VehicleRecord record = vehicleState.records[ring.SlotAt(time)];
			for (int i = 0; i < vehicleTransforms.Length; i++)
			{
				vehicleTransforms[i].localPosition = record.positions[i];
				vehicleTransforms[i].localRotation = record.rotations[i];
			}
		}
	}
}
