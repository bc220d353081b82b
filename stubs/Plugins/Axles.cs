// Stand-in for the car-physics package's Axles and Axle: the vehicle's front and rear axle with
// their brake and grip values. There is no physics here, so nothing reads them back.
using System;
using UnityEngine;

public class Axles : MonoBehaviour
{
	public Axle frontAxle;
	public Axle rearAxle;
}

[Serializable]
public struct Axle
{
	public float brakeFrictionTorque;
	public float sidewaysGripFactor;
}
