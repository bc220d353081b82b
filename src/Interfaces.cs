/*
 * Global contracts for level objects: playable animations, checkpoint extensions with start and
 * end events and saved parameters, drag hit tests, timed frame records, level buttons and
 * per-object state recorders. Both ICheckpointExtension and IObjectStateRecorder carry rewind
 * hooks, with recorders working on a float time for recording, rewinding and setting frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IAnimation
{
    void Play();
}

public interface ICheckpointExtension
{
    void StartExtension();
    void StopExtension();

    event Action ExtensionStarted;
    event Action ExtensionEnded;

    bool IsRegistered { get; }
    bool IsActive { get; }

    void ResetState();
    void ResetState(bool isActive, bool isRegistered);
    void ResetObjectState();
    void CleanForRewind();
    void ElementParametersSaving(Dictionary<object, object> elementParameters);
    void ElementParametersLoaded(Dictionary<object, object> elementParameters);
}

public interface IDragObserverHitTest
{
    /// <summary>
    /// The position is passed by ref, so an implementation can change the caller's vector.
    /// </summary>
    ObserverCollider HitTest(ref Vector3 position);
}

public interface IFrameRecord
{
    float FrameTime { get; set; }
}

public interface ILevelButton
{
    void LoadLevel();
}

public interface IObjectStateRecorder
{
    IObjectState ObjectState { get; }
    float BufferLengthSeconds { get; }

    void InitObject(float bufferLengthSeconds);
    void StartRewind(float time);
    void StopRewind(float time);
    void RecordFrame(float time);
    void SetFrame(float time);
    void Reset();
}
