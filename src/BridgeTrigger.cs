/*
 * Plays clips on the Animation of the scene object named DzwigAnim as colliders cross this
 * trigger. Entry swaps a playing idle for down, and exit plays up and then queues idle.
 */
using UnityEngine;

public class BridgeTrigger : MonoBehaviour
{
    [HideInInspector]
    public Animation craneAnim;

    void Start()
    {
        GameObject bridge = GameObject.Find("DzwigAnim");
        craneAnim = bridge.GetComponent<Animation>();
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.transform.parent.transform.parent.name.Equals("Trailer")) return;

        if (craneAnim.IsPlaying("idle"))
        {
            craneAnim.Stop();
            craneAnim.Play("down");
        }
    }
    void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.transform.parent.transform.parent.name.Equals("Trailer")) return;

        // An exit while down is still playing leaves the clips as they are.
        if (!craneAnim.IsPlaying("down"))
        {
            craneAnim.Play("up");
            craneAnim.PlayQueued("idle");
        }
    }

}
