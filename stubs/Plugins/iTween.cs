// Stand-in for the iTween tweening asset, its MoveTo and Hash only. MoveTo puts an iTween component
// on the object that moves it in a straight line to "position" over "time" seconds and starts again
// from the start, as the game asks ("islocal" true, "looptype" loop). Other keys, such as
// "easetype", are not read: the move is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { loop }

	Vector3 from;
	Vector3 to;
	float time;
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

		tween.from = target.transform.localPosition;
		tween.to = (Vector3)args["position"];
		tween.time = (float)args["time"];
		tween.elapsed = 0f;
	}

	#region Unity methods
	void Update()
	{
		elapsed += Time.deltaTime;
		transform.localPosition = from + (to - from) * (elapsed / time % 1f);
	}
	#endregion
}
