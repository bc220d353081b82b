/*
 * Colors the arrow's shared material and sets its layer to 4 or 0, depending on whether the loaded
 * scenery name contains "Night". SetArrowOffset slides the arrow along its local Z axis.
 */
using UnityEngine;
using Settings;

public class ArrowLookAt : MonoBehaviour
{
    [SerializeField]
    Transform arrow;

    [SerializeField]
    Color night;

    [SerializeField]
    Color day;

    [SerializeField]
    Renderer arrowMat;

    // Use this for initialization
    void Start()
    {
        var isNight = GameSettings.Instance.loadedLevelSettings.SceneryName.Contains("Night");

        arrowMat.sharedMaterial.color = isNight ? night : day;
        arrowMat.gameObject.layer = isNight ? 4 : 0;
    }

    public void SetArrowOffset(float off)
    {
        arrow.localPosition = new Vector3(0, 0, off);
    }
}
