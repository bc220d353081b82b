/*
 * Marks a trailer of the player's vehicle; its first child's first child is the body a towed load
 * rides on.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class Trailer : MonoBehaviour
	{
	}
}
