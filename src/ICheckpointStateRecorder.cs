/*
 * Records the IsRegistered and IsActive flags of the ICheckpointExtension on the same object for
 * rewind, adding an entry only when a flag changes. Setup happens only when GameStateRecorder has
 * recording enabled at Awake, and InitObject must create the trackers first. During a rewind,
 * SetFrame pushes both recorded flags back through ResetState, and StopRewind calls the ResetState
 * overload that takes no arguments.
 */
using UnityEngine;

public class ICheckpointStateRecorder : MonoBehaviour, IObjectStateRecorder
{
  public IObjectState ObjectState
  {
    get { return checkpointState; }
  }

  public float BufferLengthSeconds { get; private set; }

  ICheckpointState checkpointState;
  ICheckpointExtension extension;

  // variables to remember last recorded checkpoint state
  bool isRegistered;
  bool isActive;

  void Awake()
  {
    if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
    {
      extension = GetComponent<ICheckpointExtension>();
      isRegistered = false;
      isActive = false;
      GameStateRecorder.Instance.RegisterRecorder(this);
    }
  }

  void OnDestroy()
  {
    if (GameStateRecorder.Instance != null)
    {
      GameStateRecorder.Instance.DeregisterRecorder(this);
    }
  }

  public void Reset()
  {
    this.isRegistered = false;
    this.isActive = false;
    checkpointState.isActiveChanges.RemoveToTime(0.0f);
    checkpointState.isRegisteredChanges.RemoveToTime(0.0f);
  }

  public void InitObject(float bufferLengthSeconds)
  {
    this.BufferLengthSeconds = bufferLengthSeconds;
    checkpointState = new ICheckpointState();
    checkpointState.isActiveChanges = new ValueChangeTracker<bool>(false);
    checkpointState.isRegisteredChanges = new ValueChangeTracker<bool>(false);  
  }

  /// <summary>
  /// Records the current flags before CleanForRewind changes the extension.
  /// </summary>
  public void StartRewind(float time)
  {
    RecordFrame(time);
    extension.CleanForRewind();
  }

  public void StopRewind(float time)
  {
    extension.ResetState();
  }

  public void RecordFrame(float time)
  {
    if (extension != null)
    {
      if (this.isRegistered != extension.IsRegistered)
	  { 
        this.isRegistered = extension.IsRegistered;
        checkpointState.isRegisteredChanges.AddChange(time, extension.IsRegistered);
      }

      if (this.isActive != extension.IsActive)
      {
        this.isActive = extension.IsActive;
        checkpointState.isActiveChanges.AddChange(time, extension.IsActive);
      }
    }
  }

  /// <summary>
  /// Looks up both flags at the given time and applies them together, even when they are unchanged.
  /// </summary>
  public void SetFrame(float time)
  {
    this.isActive = checkpointState.isActiveChanges.GetValue(time);
	this.isRegistered = checkpointState.isRegisteredChanges.GetValue(time);
    extension.ResetState(this.isActive, this.isRegistered);
  }
}
