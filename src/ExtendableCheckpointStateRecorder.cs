/*
 * Records an ExtendableCheckpoint's visit time, enabled flag and isRegistered flag for rewind, and
 * puts them back when a frame is replayed. Setup happens only if GameStateRecorder has recording
 * enabled at Awake, and InitObject must run before Reset, RecordFrame or SetFrame because it
 * creates the state. RecordFrame stores a value only when it differs from the last recorded one. A
 * rewind runs StartRewind, then SetFrame, then StopRewind, which lets the checkpoint rehook its
 * extension.
 */
using ParkingGame.Waypoints;
using UnityEngine;

public class ExtendableCheckpointState : IObjectState
{
  public ValueChangeTracker<bool> scriptEnabledChanges;
  public ValueChangeTracker<bool> isRegistered;
  /// <summary>
  /// Time at which the checkpoint was first seen visited; SetFrame sets IsVisited on one side of
  /// this time and clears it on the other.
  /// </summary>
  public float waypointChangeTime;
}
public class ExtendableCheckpointStateRecorder : MonoBehaviour, IObjectStateRecorder
{
  public IObjectState ObjectState
  {
    get { return checkpointState; }
  }

  public float BufferLengthSeconds { get; private set; }

  ExtendableCheckpointState checkpointState;
  ExtendableCheckpoint checkpoint;

  // variables to remember last recorded checkpoint state
  private bool checkpointVisitRecorded;
  private bool checkpointIsRegistered;
  private bool lastEnabledValue;

  void Awake()
  {
    if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
    {
      checkpoint = GetComponent<ExtendableCheckpoint>();
      lastEnabledValue = false;
      checkpointVisitRecorded = false;
      checkpointIsRegistered = false;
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

  /// <summary>
  /// Clears the remembered values and trims both trackers to time 0.
  /// </summary>
  public void Reset()
  {
    lastEnabledValue = false;
    checkpointVisitRecorded = false;
    checkpointIsRegistered = false;
    checkpointState.scriptEnabledChanges.RemoveToTime(0f);
    checkpointState.isRegistered.RemoveToTime(0f);
}

  public void InitObject(float bufferLengthSeconds)
  {
    this.BufferLengthSeconds = bufferLengthSeconds;
    checkpointState = new ExtendableCheckpointState();
    checkpointState.scriptEnabledChanges = new ValueChangeTracker<bool>(false);
	  checkpointState.isRegistered = new ValueChangeTracker<bool>(false); 
  }

  /// <summary>
  /// Records the state at the moment of rewind before the checkpoint unhooks its extension and
  /// clears isRegistered.
  /// </summary>
  public void StartRewind(float time)
  {
    RecordFrame(time);
    checkpoint.StartRewind();
  }

  public void StopRewind(float time)
  {
    // Rewinding to before the visit clears the flag so a new visit time can be recorded. Syncing
    // lastEnabledValue stops the next RecordFrame from logging a change that did not happen.
    if (!checkpoint.IsVisited && checkpointVisitRecorded)
    {
      checkpointVisitRecorded = false;
    }
    lastEnabledValue = checkpoint.enabled;

    if (!checkpointVisitRecorded)
    {
      checkpoint.ResetOnRewind();
    }
  }

  public void RecordFrame(float time)
  {
    if (checkpoint != null)
    {
      if (!checkpointVisitRecorded && checkpoint.IsVisited)
      {
        checkpointState.waypointChangeTime = time;
        checkpointVisitRecorded = true;
      }
	   
      if (checkpointIsRegistered != checkpoint.isRegistered)
	  { 
        checkpointIsRegistered = checkpoint.isRegistered;
        checkpointState.isRegistered.AddChange(time, checkpoint.isRegistered);
      }

      if (lastEnabledValue != checkpoint.enabled)
      {
        lastEnabledValue = checkpoint.enabled;
        checkpointState.scriptEnabledChanges.AddChange(time, checkpoint.enabled);
      }
    }
  }

  public void SetFrame(float time)
  {
    // Visit state and the enabled flag are restored only after a visit has been recorded.
    // isRegistered is restored on every frame, and WaypointManager is told each time IsVisited
    // flips.
    if (checkpointVisitRecorded)
    {
      if (!checkpoint.IsVisited && time >= checkpointState.waypointChangeTime)
      {
        checkpoint.IsVisited = true;
        WaypointManager.Instance.WaypointStateChanged(checkpoint);
      }
      else if (checkpoint.IsVisited && time < checkpointState.waypointChangeTime)
      {
        checkpoint.IsVisited = false;
        WaypointManager.Instance.WaypointStateChanged(checkpoint);
      }
      checkpoint.enabled = checkpointState.scriptEnabledChanges.GetValue(time);
      
      }

		checkpointIsRegistered = checkpointState.isRegistered.GetValue(time);
        checkpoint.isRegistered = checkpointIsRegistered;
  }
}
