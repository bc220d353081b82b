/*
 * Fires the crane Animator's Idle trigger on Start, and its Reach_up or Reach_down trigger when
 * the matching public method is called.
 */
using UnityEngine;

public class CraneAnimController : MonoBehaviour
{
    [SerializeField] private Animator anim;

    public GameObject currentLight;

    private string anim_idle = "Idle";
    private string anim_Reach_up = "Reach_up";
    private string reach_down = "Reach_down";

    void Start()
    {
        anim.SetTrigger(Animator.StringToHash(anim_idle));
    }
    public void Reach_up()
    {
        anim.SetTrigger(Animator.StringToHash(anim_Reach_up));
    }

    public void Reach_down()
    {
        anim.SetTrigger(Animator.StringToHash(reach_down));
    }
}
