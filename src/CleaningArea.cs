/*
 * Measures how much of a sand-cleaning area a vehicle has swept. Each child CleaningAreaCollider
 * piece counts cleaner colliders (layer "SandCleaner") inside it, and marks itself cleaned once
 * the last of them leaves. CleaningArea turns the count of cleaned pieces into a fraction from 0
 * to 1, and hides its renderers once the area is whole. CleaningAreaMainCollider tells
 * CleaningAreaManager when the vehicle enters and leaves the whole area. ResetObjectState returns
 * the area and its pieces to uncleaned.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CleaningArea : ParkingGame.Levels.LevelElement
{

    public bool isCleaned;
    public CleaningAreaMainCollider mainCollider;
    public CleaningAreaCollider[] cleaningAreaColliders;
    Renderer[] renderers;
    public ProgressIcon progressIcon;
    [SerializeField]
    float _getCleanedAreaValue;
    [SerializeField]
    float colliderVal;
    public bool isEnabled = true;
    void Start()
    {
        // Replaces any inspector-assigned array with every piece found under this object.
        cleaningAreaColliders = GetComponentsInChildren<CleaningAreaCollider>();
        // Each piece is worth 1/N of the area; with 20 pieces colliderVal is 0.05.
        colliderVal = 1f / cleaningAreaColliders.Length;
        EnableRenderers = true;
        isEnabled = true;
    }
    public float GetCleanedAreaValue
    {
        get
        {
            if (WholeAreaCleaned)
            {
                _getCleanedAreaValue = 1;
            }
            else
            {
                _getCleanedAreaValue = 0;
                // Counts cleaned pieces, then scales by colliderVal to get a fraction.
                foreach (var item in cleaningAreaColliders)
                {
                    if (item.isCleaned)
                    {
                        _getCleanedAreaValue++;
                    }
                }
                _getCleanedAreaValue *= colliderVal;
                // Values above 0.95 snap to done. With 40 pieces, 39 cleaned gives 0.975, which
                // snaps to 1. With 20 pieces, 19 cleaned gives exactly 0.95 and stays there.
                // Reading this getter can therefore set WholeAreaCleaned as a side effect.
                if (_getCleanedAreaValue > 0.95f)
                {
                    _getCleanedAreaValue = 1;
                    WholeAreaCleaned = true;
                }
            }
            return _getCleanedAreaValue;
        }
    }
    public bool WholeAreaCleaned
    {
        get
        {
            return isCleaned;
        }
        set
        {
            // Setting true hides every renderer and setting false shows them again. Either way the
            // main collider's isTriggerd flag is cleared.
            isCleaned = value;
            EnableRenderers = !value;
            mainCollider.isTriggerd = false;
        }
    }

    public override void ResetObjectState()
    {
        isEnabled = true;
        // With no icon left, the manager's coroutine hands the area a free ProgressIcon again on
        // the next entry.
        progressIcon = null;
        WholeAreaCleaned = false;
        base.ResetObjectState();
        mainCollider.ResetVal();
        foreach (var item in cleaningAreaColliders)
        {
            item.ResetVal();
        }
        if (CleaningAreaManager.Instance != null)
        {
            CleaningAreaManager.Instance.isCleaning = false;
        }
    }

    public void UpdateProgressBar()
    {
        if (progressIcon)
        {
            progressIcon.SetProgress(GetCleanedAreaValue);
        }
    }
    bool EnableRenderers
    {
        set
        {
            // Renderers are gathered once, including those on inactive children, and reused on
            // every later toggle.
            if (renderers == null)
            {
                renderers = GetComponentsInChildren<Renderer>(true);
            }
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = value;
            }
        }
    }
}

/// <summary>
/// A single piece of a cleaning area. It counts as cleaned once every cleaner collider that entered
/// it has left, and it stays cleaned until ResetVal.
/// </summary>
[RequireComponent(typeof(Collider))]
public class CleaningAreaCollider : MonoBehaviour
{
    int sandCleanerLayer;
    int cnt;
    public bool isCleaned;
    void Start()
    {
        sandCleanerLayer = LayerMask.NameToLayer("SandCleaner");
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt++;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt--;
            // A piece is marked cleaned only when the count falls back to zero, so the cleaner
            // must pass fully through it.
            if (cnt == 0)
            {
                isCleaned = true;
            }
        }
    }

    public void ResetVal()
    {
        cnt = 0;
        isCleaned = false;
    }
}

/// <summary>
/// The trigger around a whole cleaning area. It reports the vehicle entering and leaving it to
/// CleaningAreaManager.
/// </summary>
[RequireComponent(typeof(Collider))]
public class CleaningAreaMainCollider : MonoBehaviour
{
    public CleaningArea thisCleaningArea;
    int sandCleanerLayer;
    int cnt;
    public bool isTriggerd;
    public Collider mainCollider;
    void Start()
    {
        sandCleanerLayer = LayerMask.NameToLayer("SandCleaner");
        mainCollider = GetComponent<Collider>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            cnt++;
            isTriggerd = true;
            // This fires on every cleaner entry; the manager ignores repeat calls while it is
            // already cleaning.
            CleaningAreaManager.Instance.OnCleaningAreaEnter(thisCleaningArea);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == sandCleanerLayer)
        {
            // The vehicle has left only when its last cleaner collider leaves.
            if (--cnt > 0)
            {
                return;
            }
            // Clamps the count back to zero if exits ever outnumber entries.
            cnt = 0;
            isTriggerd = false;
            CleaningAreaManager.Instance.OnCleaningAreaExit();
            if (thisCleaningArea.WholeAreaCleaned)
            {
                // Once the area is done, the trigger is switched off so it raises no more events;
                // ResetVal turns it back on.
                mainCollider.enabled = false;
            }
        }
    }
    public void ResetVal()
    {
        cnt = 0;
        isTriggerd = false;
        mainCollider.enabled = true;
    }
}
