// Stand-in for the car-physics package's Wheel: its first child is the visual wheel, and it holds
// the wheel's rpm, which the host sets since nothing simulates the wheel here.
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public float rpm;
}
