/*
 * A GUI button that runs the current TowObject's action. It is shown by moving its collider and
 * sprite to the GUI layer and hidden by moving them to GUIInvisible. The first instance to wake
 * becomes the static Instance. Tow objects call ShowButton to claim it and HideButton to release
 * it, and a level load clears the claim.
 */
using UnityEngine;

public class TowGUIButton : ButtonCommand
{
  public static TowGUIButton Instance;

  public GameObjectAnimation anim;

  private Collider myCollider;
  private exSprite mySprite;
  private TowObject activeTowObject;

  private int activeLayer;
  private int unactiveLayer;

  protected override void Awake()
  {
    base.Awake();

    if (Instance == null)
    {
      Instance = this;
    }

    myCollider = GetComponent<BoxCollider>();
    mySprite = GetComponentInChildren<exSprite>();
    activeLayer = LayerMask.NameToLayer("GUI");
    unactiveLayer = LayerMask.NameToLayer("GUIInvisible");

  }

  private void Start()
  {
    SwitchButton(false);

    if (ParkingGame.Gameplay.GameManager.Instance != null)
    {
      // Subscribes only if a game manager already exists at Start.
      ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += HandleGameRestart;
    }
  }

  private void HandleGameRestart()
  {
    activeTowObject = null;
    SwitchButton(false);
  }

  private void OnDestroy()
  {
    if (ParkingGame.Gameplay.GameManager.Instance != null)
    {
      ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= HandleGameRestart;
    }
  }

  protected override void HandlePressed(Button button)
  {
    base.HandlePressed(button);

    if (activeTowObject != null)
    {
      activeTowObject.DoAction();
    }
  }

  /// <summary>
  /// Showing plays the animation; hiding stops and rewinds it before switching layers.
  /// </summary>
  private void SwitchButton(bool val)
  {
    if (val)
    {
      SwitchButton(activeLayer);
      anim.Play();
    }
    else
    {
      anim.Stop();
      anim.Rewind();
      SwitchButton(unactiveLayer);
    }
  }

  private void SwitchButton(int layer)
  {
    myCollider.gameObject.layer = layer;
    mySprite.gameObject.layer = layer;

  }

  /// <summary>
  /// A null tow object is ignored, and a new one replaces the current one.
  /// </summary>
  public void ShowButton(TowObject towObjectToWorkWith)
  {
    if (towObjectToWorkWith != null)
    {
      activeTowObject = towObjectToWorkWith;
      SwitchButton(true);
    }
  }

  public void HideButton(TowObject towObjectToWorkWith)
  {
    // Only the current owner clears the target and hides the button.
    if (towObjectToWorkWith == activeTowObject)
    {
      activeTowObject = null;
      SwitchButton(false);
    }
  }
}
