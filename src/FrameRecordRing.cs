/*
 * The preallocated frame slots of a state recorder, used as a ring: each recorded frame takes the
 * next slot and so overwrites the oldest frame. A FrameTime of -1 marks a slot not filled.
 */
public class FrameRecordRing
{
	private readonly IFrameRecord[] records;
	private int nextSlot;

	public FrameRecordRing(IFrameRecord[] records)
	{
		this.records = records;
	}

	/// <summary>
	/// The slot for the frame recorded now.
	/// </summary>
	public int TakeSlot()
	{
		int slot = nextSlot;
		nextSlot = (nextSlot + 1) % records.Length;
		return slot;
	}

	public void Clear()
	{
		foreach (IFrameRecord record in records)
		{
			record.FrameTime = -1;
		}
		nextSlot = 0;
	}

	/// <summary>
	/// Empties the slots of the frames after time, so that recording goes on from there.
	/// </summary>
	public void DropAfter(float time)
	{
		for (int slot = SlotBefore(nextSlot); records[slot].FrameTime > time; slot = SlotBefore(slot))
		{
			records[slot].FrameTime = -1;
			nextSlot = slot;
		}
	}

	/// <summary>
	/// The slot of the newest frame at or before time; a time before the oldest frame gets the oldest.
	/// </summary>
	public int SlotAt(float time)
	{
		int slot = SlotBefore(nextSlot);
		for (int i = 1; i < records.Length && records[slot].FrameTime > time && records[SlotBefore(slot)].FrameTime >= 0; i++)
		{
			slot = SlotBefore(slot);
		}
		return slot;
	}

	private int SlotBefore(int slot)
	{
		return (slot + records.Length - 1) % records.Length;
	}
}
