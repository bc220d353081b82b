using UnityEngine;

public class ICheckpointStateRecorder : MonoBehaviour, IObjectStateRecorder
{
  public IObjectState ObjectState
  {
    get { return checkpointState; }
  }

  public float BufferLengthSeconds { get; private set; }

  ICheckpointState checkpointState;
  ICheckpointExtension checkpoint;

  // variables to remember last recorded checkpoint state
  bool isRegistered;
  bool isActive;

  void Awake()
  {
    if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
    {
      checkpoint = GetComponent<ICheckpointExtension>();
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

  public void StartRewind(float time)
  {
    // Records the current state first so the present moment can be restored.
    RecordFrame(time);
    checkpoint.CleanForRewind();
  }

  public void StopRewind(float time)
  {
    // Restores the extension as rewinding ends.
    checkpoint.ResetState();
  }

  public void RecordFrame(float time)
  {
    if (checkpoint != null)
    {
      // Stores a change only when the flag differs from the value recorded last.
      if (this.isRegistered != checkpoint.IsRegistered)
	  { 
        this.isRegistered = checkpoint.IsRegistered;
        checkpointState.isRegisteredChanges.AddChange(time, checkpoint.IsRegistered);
      }

      if (this.isActive != checkpoint.IsActive)
      {
        this.isActive = checkpoint.IsActive;
        checkpointState.isActiveChanges.AddChange(time, checkpoint.IsActive);
      }
    }
  }

  public void SetFrame(float time)
  {
    this.isActive = checkpointState.isActiveChanges.GetValue(time);
	this.isRegistered = checkpointState.isRegisteredChanges.GetValue(time);
    // Applies both recorded flags to the extension for the requested time.
    checkpoint.ResetState(this.isActive, this.isRegistered);
  }
}
