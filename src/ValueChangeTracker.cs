/*
 * The changes of one value over time, for rewind: GetValue gives the value in effect at a time
 * (the last change at or before it, else the initial value). Adding a change forgets every change
 * after its time, as recording again after a rewind overwrites the rewound future.
 */
using System.Collections.Generic;

public class ValueChangeTracker<T>
{
	readonly T initialValue;
	readonly List<float> times = new List<float>();
	readonly List<T> values = new List<T>();

	public ValueChangeTracker(T initialValue)
	{
		this.initialValue = initialValue;
	}

	public void AddChange(float time, T value)
	{
		RemoveToTime(time);
		times.Add(time);
		values.Add(value);
	}

	public T GetValue(float time)
	{
		for (int i = times.Count - 1; i >= 0; i--)
		{
			if (times[i] <= time)
			{
				return values[i];
			}
		}
		return initialValue;
	}

	/// <summary>
	/// Drops the changes made after time.
	/// </summary>
	public void RemoveToTime(float time)
	{
		int keep = times.Count;
		while (keep > 0 && times[keep - 1] > time)
		{
			keep--;
		}
		times.RemoveRange(keep, times.Count - keep);
		values.RemoveRange(keep, values.Count - keep);
	}
}
