/*
 * Base of the saveable, resettable objects of a level. Saved parameters live in elementParameters,
 * keeping their runtime types; subclasses write them in ElementParametersSaving, read them back in
 * ElementParametersLoaded and return to their level-start state in ResetObjectState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Levels
{
	public class LevelElement : MonoBehaviour, IPersistentLevelObject
	{
		/// <summary>
		/// Null while the element has no saved data.
		/// </summary>
		public Dictionary<object, object> elementParameters;

		public string ElementGUID { get; set; }

		public event ObjectStateChanged StateChanged;

		#region Unity methods
		protected virtual void Awake()
		{
		}

		protected virtual void OnDestroy()
		{
		}
		#endregion

		public void SetObjectState(object state)
		{
			StateChanged?.Invoke(this, state);
		}

		public Dictionary<object, object> SaveElementParameters()
		{
			ElementParametersSaving();
			return elementParameters;
		}

		public void LoadElementParameters(Dictionary<object, object> parameters)
		{
			elementParameters = parameters;
			ElementParametersLoaded();
		}

		public virtual void ResetObjectState()
		{
		}

		protected virtual void ElementParametersSaving()
		{
		}

		protected virtual void ElementParametersLoaded()
		{
		}
	}
}
