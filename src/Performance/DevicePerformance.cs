/*
 * The device's performance class, set at start-up; PerformanceClassChanged is raised when it
 * changes.
 */
using System;

namespace Performance
{
	public class DevicePerformance
	{
		public static DevicePerformance Instance { get; } = new DevicePerformance();

		public event Action PerformanceClassChanged;

		DevicePerformanceClass performanceClass = DevicePerformanceClass.Fast;

		public DevicePerformanceClass PerformanceClass
		{
			get { return performanceClass; }
			set
			{
				if (performanceClass != value)
				{
					performanceClass = value;
					PerformanceClassChanged?.Invoke();
				}
			}
		}
	}
}
