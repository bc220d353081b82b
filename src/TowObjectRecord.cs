/*
 * Snapshots one TowObject per frame for rewind: its state, joint flag, world pose, rigidbody
 * velocities, and per-wheel rotation, height and rpm, all as flat floats. TowObjectState
 * preallocates a fixed buffer of records with wheel arrays sized up front. SetRecordValue then
 * overwrites an existing record in place instead of creating a new one.
 */
using UnityEngine;
using System;

[Serializable]
public class TowObjectRecord : IFrameRecord
{
    public float FrameTime { get; set; }

    public TowedObjectState recordedState;

    public bool jointConnected;

    public float bodyPositionX;
    public float bodyPositionY;
    public float bodyPositionZ;

    public float bodyRotationX;
    public float bodyRotationY;
    public float bodyRotationZ;
    public float bodyRotationW;

    public float[] wheelsRotationsX;
    public float[] wheelsRotationsY;
    public float[] wheelsRotationsZ;
    public float[] wheelsRotationsW;
    public float[] wheelAngularVelocity;
    public float[] wheelsPositionsY;

    public float velocityX;
    public float velocityY;
    public float velocityZ;

    public float angularVelocityX;
    public float angularVelocityY;
    public float angularVelocityZ;

	public TowObjectRecord(int wheelCount)
	{
		// A frame time of -1 marks a record that holds no frame yet.
		FrameTime = -1;

		wheelsRotationsX = new float[wheelCount];
		wheelsRotationsY = new float[wheelCount];
		wheelsRotationsZ = new float[wheelCount];
		wheelsRotationsW = new float[wheelCount];
		wheelAngularVelocity = new float[wheelCount];
		wheelsPositionsY = new float[wheelCount];
	}

	/// <summary>
	/// Sizes the wheel arrays from the object's own wheel count before filling them.
	/// </summary>
	public TowObjectRecord(float frameTime, TowObject recordedTowObject) : this(recordedTowObject.myWheels.NumberOfWheels)
	{
		SetRecordValue(frameTime, recordedTowObject);
	}

	public void SetRecordValue(float frameTime, TowObject recordedTowObject)
	{
		FrameTime = frameTime;

		recordedState = recordedTowObject.TowState;

		jointConnected = recordedTowObject.jointConnected;

		TowObjectWheels myWheels = recordedTowObject.myWheels;
		Rigidbody rigidbody = recordedTowObject.GetComponent<Rigidbody>();

		bodyPositionX = recordedTowObject.transform.position.x;
		bodyPositionY = recordedTowObject.transform.position.y;
		bodyPositionZ = recordedTowObject.transform.position.z;

		bodyRotationX = recordedTowObject.transform.rotation.x;
		bodyRotationY = recordedTowObject.transform.rotation.y;
		bodyRotationZ = recordedTowObject.transform.rotation.z;
		bodyRotationW = recordedTowObject.transform.rotation.w;

		// While hooked, the wheel fields are skipped and keep whatever values the record held
		// before.
		if (recordedState != TowedObjectState.Hooked)
		{
			for (int i = 0; i < myWheels.NumberOfWheels; i++)
			{
				// Rotation and height come from each wheel's first child, in local space.
				wheelsRotationsX[i] = myWheels.allWheels[i].transform.GetChild(0).localRotation.x;
				wheelsRotationsY[i] = myWheels.allWheels[i].transform.GetChild(0).localRotation.y;
				wheelsRotationsZ[i] = myWheels.allWheels[i].transform.GetChild(0).localRotation.z;
				wheelsRotationsW[i] = myWheels.allWheels[i].transform.GetChild(0).localRotation.w;
				wheelsPositionsY[i] = myWheels.allWheels[i].transform.GetChild(0).localPosition.y;

				wheelAngularVelocity[i] = myWheels.allWheels[i].rpm;
			}
		}

		velocityX = rigidbody.velocity.x;
		velocityY = rigidbody.velocity.y;
		velocityZ = rigidbody.velocity.z;

		angularVelocityX = rigidbody.angularVelocity.x;
		angularVelocityY = rigidbody.angularVelocity.y;
		angularVelocityZ = rigidbody.angularVelocity.z;
	}
}

public class TowObjectState : IObjectState
{
	/// <summary>
	/// wheelCount must be at least the NumberOfWheels of every object recorded into these records,
	/// since SetRecordValue indexes the arrays by that count.
	/// </summary>
	public TowObjectState(int recordsBufferSize, int wheelCount)
	{
		records = new TowObjectRecord[recordsBufferSize];
		for (int i = 0; i < recordsBufferSize; i++)
		{
			records[i] = new TowObjectRecord(wheelCount);
		}
	}

	public TowObjectRecord[] records;
}
