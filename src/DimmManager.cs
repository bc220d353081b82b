/*
 * Screen dimming per DimmLayer: keeps a child dimm object per layer (dimmObjects, indexed by
 * DimmLayer, made in Awake) and holds it active while that layer is dimmed.
 */
using System;
using UnityEngine;

public class DimmManager : MonoBehaviour
{
	public static DimmManager Instance { get; private set; }

	public GameObject[] dimmObjects;

	#region Unity methods
	void Awake()
	{
		Instance = this;
		string[] layers = Enum.GetNames(typeof(DimmLayer));
		dimmObjects = new GameObject[layers.Length];
		for (int i = 0; i < layers.Length; i++)
		{
			dimmObjects[i] = new GameObject("Dimm" + layers[i]);
			dimmObjects[i].transform.parent = transform;
			dimmObjects[i].SetActive(false);
		}
	}
	#endregion

	public bool IsDimmed(DimmLayer layer)
	{
		return dimmObjects[(int)layer].activeSelf;
	}

	/// <summary>
	/// The first argument is false in every call and its meaning is not shown; it changes nothing.
	/// </summary>
	public void EnableDimm(bool flag, DimmLayer layer)
	{
		dimmObjects[(int)layer].SetActive(true);
	}

	public void DisableDimm(bool flag, DimmLayer layer)
	{
		dimmObjects[(int)layer].SetActive(false);
	}
}
