using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class VehicleSize
	{
		
		//Bounds that countain both truck and all trailers;
		public Bounds totalBounds;
		
		/// <summary>
		/// Cab bounds and the trailer bounds below are read in the same space as totalBounds;
		/// placement code offsets outline tiles from their centers.
		/// </summary>
		public Bounds cabBounds;
		/// <summary>
		/// One entry per trailer, indexed in the same order as the trailer objects the placement
		/// code walks.
		/// </summary>
		public Bounds[] trailersBounds;
	}
}
