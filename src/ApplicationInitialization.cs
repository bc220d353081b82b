/*
 * Runs the app's start-up in Start: reads the in-review flag and the performance class (Fast, the
 * host machine, unless redefined) from remote configuration, then is initialized and raises
 * InitializedEvent once. It sits on an object of the first scene and is kept across scene loads; a
 * second one, from that scene loaded again, removes itself. IsInitialized is true while it exists.
 */
using System;
using UnityEngine;
using Performance;

public class ApplicationInitialization : MonoBehaviour
{
	public const string key_InReview = "IN_REVIEW";

	public static event Action InitializedEvent;

	public static bool InReview { get; private set; }

	static ApplicationInitialization initialized;

	public static bool IsInitialized
	{
		get { return initialized != null; }
	}

	#region Unity methods
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (IsInitialized)
		{
			Destroy(gameObject);
			return;
		}

		InReview = PluginManagerUtil.GetRemoteParamBool(key_InReview, false);
		DevicePerformance.Instance.PerformanceClass = (DevicePerformanceClass)PluginManagerUtil.GetRemoteParameterInt(RemoteParamName.PERFORMANCE_CLASS_REDEFINE.ToString(), (int)DevicePerformanceClass.Fast);

		initialized = this;
		InitializedEvent?.Invoke();
	}
	#endregion
}
