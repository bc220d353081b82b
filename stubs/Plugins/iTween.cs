// Stand-in for the iTween tweening asset, its MoveTo and Hash only. MoveTo puts an iTween component
// on the object that moves it in a straight line to "position" over "time" seconds (or at "speed"
// units a second), in local space when "islocal" is true, and repeats it per "looptype". Other keys,
// such as "easetype", are not read: the move is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	Vector3 from;
	Vector3 to;
	bool isLocal;
	float time;
	LoopType loopType;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// A new move replaces the one already running on the object.
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
		}

		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = args.ContainsKey("speed") ? Vector3.Distance(tween.from, tween.to) / (float)args["speed"] : args.ContainsKey("time") ? (float)args["time"] : 1f;
		tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.elapsed = 0f;
	}

	#region Unity methods
	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed / time;

		// loop jumps back to the start each cycle; pingPong runs back and forth.
		if (loopType == LoopType.loop)
		{
			t = t % 1f;
		}
		else if (loopType == LoopType.pingPong)
		{
			t = t % 2f;
			t = t > 1f ? 2f - t : t;
		}
		else if (t > 1f)
		{
			t = 1f;
		}

		Vector3 position = from + (to - from) * t;
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}

		// A move without a loop is done when it arrives.
		if (loopType == LoopType.none && t >= 1f)
		{
			Destroy(this);
		}
	}
	#endregion
}
