/*
 * Dispatches the player's input actions (gear up/down) to listeners; while disabled the actions are
 * dropped. Steering controls call RegisterAction.
 */
using System;
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class PlayerInput : MonoBehaviour
	{
		public enum InputActions
		{
			GearUp,
			GearDown
		}

		public static PlayerInput Instance { get; private set; }

		public event Action<InputActions, object[]> ActionInputRegistered;

		public bool IsEnabled { get; set; } = true;

		#region Unity methods
		void Awake()
		{
			Instance = this;
		}
		#endregion

		public void RegisterAction(InputActions action, params object[] args)
		{
			if (IsEnabled)
			{
				ActionInputRegistered?.Invoke(action, args);
			}
		}
	}
}
