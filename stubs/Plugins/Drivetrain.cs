// Stand-in for the car-physics package's Drivetrain: it holds the engine and gearbox values.
// There is no physics here, so nothing reads them back.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public float maxPower;
	public float maxPowerRPM;
	public float maxTorque;
	public float finalDriveRatio;
	public float shiftUpRPM;
}
