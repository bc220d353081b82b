/// <summary>
/// LEVEL ELEMENT -> FIREWORKS TRIGGER
///
/// </summary>
using System.Collections.Generic;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using UnityEngine;

public class FireworksTrigger : LevelElement {
    /// <summary>
    /// Counts vehicle entries since the last reset. The effects start only when an entry finds it
    /// at zero, and the exit handler only clamps negative values without lowering it.
    /// </summary>
    private int inZone;
    [HideInInspector]
    public int objectCount = 2;
    public Transform rootAnim;
    public ParticleSystem fireworksAnim1;
    public ParticleSystem fireworksAnim2;
    public AudioClip[] fireworksSounds;

    protected override void Awake() {
        base.Awake();

        // GameManager may not exist yet when Awake runs, so the LevelLoaded subscription is
        // deferred to InstanceInit through HandleInstanceInit.
        if (GameManager.Instance != null) {
            GameManager.Instance.LevelLoaded += HandleLevelLoaded;
        }
        else {
            GameManager.InstanceInit += HandleInstanceInit;
        }
    }

    private void HandleInstanceInit() {
        GameManager.Instance.LevelLoaded += HandleLevelLoaded;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (GameManager.Instance != null) {
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
        }

        // InstanceInit is reached through the type, not the instance, so it is unsubscribed even
        // when Instance is null.
        GameManager.InstanceInit -= HandleInstanceInit;
    }

    public override void ResetObjectState() {
    }

    /// <summary>
    /// Stop halts emission and Clear removes particles already alive, so the next level starts with
    /// no leftover fireworks.
    /// </summary>
    void HandleLevelLoaded() {
        inZone = 0;
        fireworksAnim1.Stop();
        fireworksAnim2.Stop();
        fireworksAnim1.Clear();
        fireworksAnim2.Clear();
    }

    void HandleGameRestart() {
        inZone = 0;
        fireworksAnim1.Stop();
        fireworksAnim2.Stop();
        fireworksAnim1.Clear();
        fireworksAnim2.Clear();
    }

    void OnTriggerEnter(Collider otherCollider) {
        // Only colliders on the Vehicle layer count; any other collider leaves the counter
        // unchanged.
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle")) {
            return;
        }

        if (otherCollider.transform.parent.transform.parent.name.Equals("Trailer")) return;

        if (inZone == 0) {
            fireworksAnim1.Play();
            fireworksAnim2.Play();
            // The int overload of Random.Range excludes the maximum, so 3 clips give index 0, 1 or
            // 2. The chosen clip is stored on the AudioSource and played as a one-shot.
            GetComponent<AudioSource>().clip = fireworksSounds[Random.Range(0, fireworksSounds.Length)];
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        }

        inZone++;
    }

    void OnTriggerExit(Collider otherCollider) {
        if (otherCollider.gameObject.layer != LayerMask.NameToLayer("Vehicle")) {
            return;
        }

        if (otherCollider.transform.parent.transform.parent.name.Equals("Trailer")) return;

        if (inZone < 0) {
            inZone = 0;
        }
    }

    protected override void ElementParametersLoaded() {
        base.ElementParametersLoaded();
        if (elementParameters != null) {
            // Reads back the posX, posY and posZ entries written by ElementParametersSaving; the
            // casts unbox values stored as floats.
            rootAnim.localPosition = new Vector3((float)elementParameters["posX"], (float)elementParameters["posY"],
                (float)elementParameters["posZ"]);
        }
    }

    protected override void ElementParametersSaving() {
        base.ElementParametersSaving();

        if (elementParameters == null) {
            // Created on demand, so saving works for an element that never loaded parameters.
            elementParameters = new Dictionary<object, object>();
        }

        elementParameters["posX"] = rootAnim.localPosition.x;
        elementParameters["posY"] = rootAnim.localPosition.y;
        elementParameters["posZ"] = rootAnim.localPosition.z;
    }
}
