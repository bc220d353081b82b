/*
 * Coordinates every CleaningArea in the loaded level. The first cleaner entry into any area sets
 * isCleaning, starts the CheckCleaningAreas coroutine and raises CleaningAreaEnter. Every
 * updateRate frames, the coroutine hands free ProgressIcons to areas being driven through and
 * refreshes their bars. It also hides the snow plow trails of finished areas and plays the
 * end-game animation once all areas are clean. Separately, game and recorder events show or hide a
 * border animation, and gear input turns the snow plow around. All subscriptions are made in Start
 * and removed in OnDestroy.
 */
using ParkingGame.Gameplay;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CleaningAreaManager : MonoBehaviour
{

    static CleaningAreaManager instance;
    public static CleaningAreaManager Instance
    {
        get
        {
            // Found lazily by scanning the scene the first time it is needed.
            if (instance == null)
                instance = FindObjectOfType(typeof(CleaningAreaManager)) as CleaningAreaManager;
            return instance;
        }
    }


    public event Action<CleaningArea> CleaningAreaEnter;

    public void OnCleaningAreaEnter(CleaningArea _cleaningArea)
    {
        // Acts only when something is subscribed and no cleaning is under way, so repeat entries
        // don't start a second coroutine.
        if (CleaningAreaEnter != null && !isCleaning)
        {
            isCleaning = true;
            // The coroutine is started before listeners run. It loops for as long as isCleaning
            // stays true.
            RunCheckCleaningAreas();
            CleaningAreaEnter(_cleaningArea);
        }
    }
    public event Action CleaningAreaExit;
    public void OnCleaningAreaExit()
    {
        if (CleaningAreaExit != null && isCleaning)
        {
            // Clearing isCleaning makes the coroutine stop at its next loop check.
            isCleaning = false;
            CleaningAreaExit();
        }
    }
    public bool isCleaning;
    public GameObjectAnimation border;
    public CleaningArea[] cleaningAreas;
    public ProgressIcon[] areasProgress;
    SnowPlow snowPlow;
    private void OnDestroy()
    {
        // The coroutine is stopped by name, matching the string form of StartCoroutine used in
        // RunCheckCleaningAreas.
        StopCoroutine("CheckCleaningAreas");
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= Instance_LevelLoaded;
            GameManager.Instance.GameStarted -= Instance_GameStarted;
            GameManager.Instance.GameRestart -= Instance_GameRestart; ;
            GameManager.Instance.EndGameAnimationStarted -= Instance_EndGameAnimationStarted;
        }
        if (PlayerInput.Instance != null)
        {
            PlayerInput.Instance.ActionInputRegistered -= Instance_ActionInputRegistered;

        }
        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.StateChanged -= Instance_StateChanged;
        }
    }
    private void Start()
    {
        GameManager.Instance.LevelLoaded += Instance_LevelLoaded;
        PlayerInput.Instance.ActionInputRegistered += Instance_ActionInputRegistered;
        GameManager.Instance.GameStarted += Instance_GameStarted;
        GameManager.Instance.GameRestart += Instance_GameRestart;
        GameManager.Instance.EndGameAnimationStarted += Instance_EndGameAnimationStarted;
        GameStateRecorder.Instance.StateChanged += Instance_StateChanged;
    }
    void Instance_StateChanged(GameStateRecorder.RecorderState obj)
    {
        if (obj == GameStateRecorder.RecorderState.Rewinding)
        {
            // The border hides while rewinding. It returns on recording only if the game is
            // started and not paused.
            ShowBorder = false;
        }
        else if (obj == GameStateRecorder.RecorderState.Recording)
        {
            if (GameManager.Instance.IsGameStarted && !GameManager.Instance.IsPaused)
            {
                ShowBorder = true;
            }
        }
    }
    private void Instance_EndGameAnimationStarted()
    {
        ShowBorder = false;
    }

    void Instance_GameStarted()
    {
        ShowBorder = true;
    }

    private void Instance_GameRestart()
    {
        ShowBorder = false;
    }
    public int updateRate = 10;
    bool isBorderEnable;

    bool ShowBorder
    {
        get { return isBorderEnable; }
        set
        {
            // Plays only on a real change and only in levels with cleaning areas, so a level
            // without areas never shows the border.
            if (value != isBorderEnable && cleaningAreas.Length > 0)
            {
                isBorderEnable = value;
                if (value)
                {
                    border.Play();
                }
                else
                {
                    border.PlayReverse();
                }
            }
        }
    }

    void Instance_ActionInputRegistered(PlayerInput.InputActions arg1, object[] arg2)
    {
        if (!snowPlow)
        {
            return;
        }
        if (arg1 == PlayerInput.InputActions.GearUp)
        {
            // GearUp faces the plow forward; GearDown turns it 180 degrees about the Y axis.
            snowPlow.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else if (arg1 == PlayerInput.InputActions.GearDown)
        {
            snowPlow.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
    }

    void Instance_LevelLoaded()
    {
        snowPlow = FindObjectOfType<SnowPlow>();
        StopCoroutine("CheckCleaningAreas");
        cleaningAreas = new CleaningArea[0];
        cleaningAreas = FindObjectsOfType<CleaningArea>();

        if (ShowBorder)
        {
            // Clears the flag directly and rewinds the border, so the next ShowBorder = true will
            // play it from the start.
            isBorderEnable = false;
            border.Rewind();
        }

        bool _enable = cleaningAreas.Length > 0;
        foreach (var item in areasProgress)
        {
            item.Enable = _enable;
        }
        // Enables as many icons as there are areas; with 2 areas and 3 icons, icons 0 and 1 are on
        // and icon 2 is off.
        for (int i = 0; i < areasProgress.Length; i++)
        {
            areasProgress[i].Enable = i < cleaningAreas.Length;
        }
    }

    public void RunCheckCleaningAreas()
    {
        // No coroutine is started in levels without cleaning areas.
        if (cleaningAreas.Length > 0)
            StartCoroutine("CheckCleaningAreas");
    }
    IEnumerator CheckCleaningAreas()
    {

        while (isCleaning)
        {
            // Each pass waits updateRate frame ends; with the default of 10, areas are checked
            // about every tenth frame.
            for (int k = 0; k < updateRate; k++)
            {
                yield return new WaitForEndOfFrame();
            }

            int cnt = 0;
            foreach (var item in cleaningAreas)
            {
                if (item.mainCollider.isTriggerd)
                {
                    // Takes the first icon not marked isUsed. If every icon is taken, the area
                    // keeps none and its bar is not updated.
                    if (!item.progressIcon)
                    {
                        for (int i = 0; i < areasProgress.Length; i++)
                        {
                            if (!areasProgress[i].isUsed)
                            {
                                areasProgress[i].isUsed = true;
                                item.progressIcon = areasProgress[i];
                                break;
                            }
                        }
                    }
                    // Refreshing the bar reads GetCleanedAreaValue, which can mark the area
                    // WholeAreaCleaned before the checks below.
                    item.UpdateProgressBar();
                }
                // isEnabled makes this block run once per cleaned area, until ResetObjectState
                // sets the flag again.
                if (item.WholeAreaCleaned && item.isEnabled)
                {
                    item.isEnabled = false;
                    foreach (var i in snowPlow.trailsObjects)
                    {
                        if (i.cleaningArea != null)
                        {
                            if (i.cleaningArea == item)
                            {
                                i.go.SetActive(false);
                            }
                        }
                    }
                    snowPlow.isTriggerd = false;
                    // Ends the cleaning session, so the loop stops after this pass.
                    OnCleaningAreaExit();

                }
                if (item.WholeAreaCleaned)
                {
                    cnt++;
                }
            }
            // Counts areas cleaned in earlier passes too; when all are cleaned, the end-game
            // animation plays and the loop stops.
            if (cnt == cleaningAreas.Length)
            {
                cnt = 0;
                GameManager.Instance.PlayEndGameAnimation();
                isCleaning = false;
            }
        }
    }

    /// <summary>
    /// Reports whether the vehicle is inside any area's main trigger.
    /// </summary>
    public bool CheckIfVehicleIsTriggerd()
    {
        foreach (var item in cleaningAreas)
        {
            if (item.mainCollider.isTriggerd)
                return true;
        }
        return false;
    }
}
