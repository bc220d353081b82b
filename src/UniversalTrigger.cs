/*
 * Forwards entry and exit by Vehicle-layer colliders to AnimObject as the SendMessage calls
 * AnimationStart and AnimationBack.
 */
using UnityEngine;

public class UniversalTrigger : MonoBehaviour
{
    public GameObject AnimObject;

    void OnTriggerEnter(Collider otherCollider)
	{
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle")) return;

        AnimObject.SendMessage("AnimationStart");
	}

    void OnTriggerExit(Collider otherCollider)
	{
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle")) return;

        AnimObject.SendMessage("AnimationBack");
	}
}
