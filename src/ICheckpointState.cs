/*
 * Rewind history for a checkpoint extension's flags.
 */
using UnityEngine;

public class ICheckpointState : IObjectState
{
  public ValueChangeTracker<bool> isRegisteredChanges;
  public ValueChangeTracker<bool> isActiveChanges;
  public float waypointChangeTime;
}
