/*
 * Drives the fire patrol HUD: timer text with a warning state, patrol point score with a pop
 * animation and random praise text, a progress circle filled from
 * FirePatrolSystem.fireFightProgress, and a first-time popup. It listens to
 * GameManager.LevelLoaded only in sandbox mode. That handler resets the widgets and subscribes to
 * FirePatrolSystem events, and OnDestroy removes every subscription if the singletons still exist.
 */
using UnityEngine;
using ParkingGame.Gameplay;
using UI;

namespace ParkingGame.FirePatrol
{
    public class FirePatrolStarsBar : MonoBehaviour
    {
        public exSpriteFont elapsedTime;
        public exSpriteFont notifiactionText;
        public exSpriteFont achievedPatrolPoints;

        public GameObject progressCircle;
        public GameObject firePatrolPopup;
        public ObserverCollider firePatrolPopupObserver;

        public UnityEngine.UI.Image fireProgressImage;

        public GameObjectAnimation progressCircleAnim;
        public GameObjectAnimation warningAnim;
        public GameObjectAnimation scoreAnim;
        public GameObjectAnimation timeAnim;
        public GameObjectAnimation notificationAnim;

        bool firePatrolLvl = false;
        bool progressCircleState = false;
        private string[] notificationTexts = new string[] { "NICE!", "WELL DONE!", "JOB DONE!", "GOOD ONE!" };

        /// <summary>
        /// Starts at -5 so the first update, which passes 0 from Instance_LevelLoaded, differs and
        /// writes the text.
        /// </summary>
        int pointsCnt = -5;

        void OnDestroy()
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.LevelLoaded -= Instance_LevelLoaded;
            }

            if (FirePatrolSystem.Instance != null)
            {
                FirePatrolSystem.Instance.AchievedPatrolPointsCountChange -= Instance_AchievedPatrolPointsCountChange;
                FirePatrolSystem.Instance.FireFightingStarts -= Instance_FireFightingStarts;
                FirePatrolSystem.Instance.SetFirePatrolPoint -= Instance_SetFirePatrolPoint;
            }
        }

        void Awake()
        {
            // Hidden on Awake; Instance_LevelLoaded shows it again while the best score is below
            // 3.
            EnableFirePatroPopup = false;
        }

        // Use this for initialization
        void Start()
        {
            if (Settings.GameSettings.Instance.levelSettings.IsModeSandbox())
            {
                GameManager.Instance.LevelLoaded += Instance_LevelLoaded;
                EnableProgressCircle(false);
            }

            // _warningAnim starts true, so this call actually runs the off branch: it stops and
            // rewinds the warning animation and paints the timer white.
            WarningAnim = false;
        }

        void Instance_LevelLoaded()
        {
            // Players whose best is 3 points or more no longer see the popup.
            if (FirePatrolSystem.Instance.achievedPatrolPointsBest < 3)
            {
                EnableFirePatroPopup = true;
                // The popup handler removes itself when tapped, and is removed before it is added
                // again, so it does not stack when the level loads again first.
                firePatrolPopupObserver.TouchUp -= FirePatrolPopupObserver_TouchUp;
                firePatrolPopupObserver.TouchUp += FirePatrolPopupObserver_TouchUp;
            }

            timeAnim.Rewind();
            WarningAnim = false;

            scoreAnim.Rewind();

            notificationAnim.Rewind();

            EnableProgressCircle(false);

            // These subscriptions are removed before they are added on each level load, so a second
            // load does not double the handlers.
            FirePatrolSystem.Instance.AchievedPatrolPointsCountChange -= Instance_AchievedPatrolPointsCountChange;
            FirePatrolSystem.Instance.FireFightingStarts -= Instance_FireFightingStarts;
            FirePatrolSystem.Instance.SetFirePatrolPoint -= Instance_SetFirePatrolPoint;
            FirePatrolSystem.Instance.AchievedPatrolPointsCountChange += Instance_AchievedPatrolPointsCountChange;
            FirePatrolSystem.Instance.FireFightingStarts += Instance_FireFightingStarts;
            FirePatrolSystem.Instance.SetFirePatrolPoint += Instance_SetFirePatrolPoint;
            Instance_AchievedPatrolPointsCountChange(0);

            // Gates Update so the progress fill is only read once a fire patrol level has loaded.
            firePatrolLvl = true;
        }

        void FirePatrolPopupObserver_TouchUp(ObserverTouch touch)
        {
            firePatrolPopupObserver.TouchUp -= FirePatrolPopupObserver_TouchUp;
            EnableFirePatroPopup = false;
        }

        void Instance_FireFightingStarts()
        {
            EnableProgressCircle(true);
            WarningAnim = false;
        }

        void Instance_AchievedPatrolPointsCountChange(int obj)
        {
            // Repeated counts are ignored. A count above 0 plays the score pop, whose finish
            // handler plays it in reverse and then stops it. It also shows a random praise line
            // with no delay, which its own finish handler reverses after a startDelay of 3.
            if (pointsCnt != obj)
            {
                pointsCnt = obj;
                achievedPatrolPoints.text = pointsCnt.ToString();
                achievedPatrolPoints.Commit();

                if (pointsCnt > 0)
                {
                    scoreAnim.AnimationFinished += ScoreAnim_ForwardFinished;
                    scoreAnim.Play();

                    // Random.Range with ints excludes the upper bound, so any of the four texts
                    // can be picked.
                    int notificationIndex = Random.Range(0, notificationTexts.Length);
                    notifiactionText.text = notificationTexts[notificationIndex];
                    notifiactionText.Commit();

                    notificationAnim.startDelay = 0;
                    notificationAnim.Play();
                    notificationAnim.AnimationFinished += NotificationAnim_AnimationFinished;
                }
            }
        }

        void NotificationAnim_AnimationFinished(GameObjectAnimation obj)
        {
            notificationAnim.AnimationFinished -= NotificationAnim_AnimationFinished;
            // Set before PlayReverse so the praise stays up before fading; Play resets it to 0
            // next time.
            notificationAnim.startDelay = 3;
            notificationAnim.PlayReverse();
        }
        
        void ScoreAnim_ForwardFinished(GameObjectAnimation obj)
        {
            scoreAnim.AnimationFinished -= ScoreAnim_ForwardFinished;
            // Swapping handlers before reversing makes the next finish run the reverse handler
            // instead of this one.
            scoreAnim.AnimationFinished += ScoreAnim_ReverseFinished;
            
            scoreAnim.PlayReverse();
        }
        
        void ScoreAnim_ReverseFinished(GameObjectAnimation obj)
        {
            scoreAnim.AnimationFinished -= ScoreAnim_ReverseFinished;
            scoreAnim.Stop();
        }

        bool EnableFirePatroPopup
        {
            set
            {
                firePatrolPopup.SetActive(value);
                // Besides being deactivated, the hidden popup is moved 500 units up, and it is
                // placed back at the origin when shown.
                firePatrolPopup.transform.localPosition = value ? Vector3.zero : Vector3.up * 500;
            }
        }

        void Update()
        {
            // The fill copies fireFightProgress each frame only while the circle is shown and the
            // game has started; Image.fillAmount works in the range 0 to 1.
            if (firePatrolLvl && GameManager.Instance.IsGameStarted && progressCircleState)
            {
                fireProgressImage.fillAmount = FirePatrolSystem.Instance.fireFightProgress;
            }
        }

        void Instance_SetFirePatrolPoint(FirePatrolPoint obj)
        {
            // A new patrol point hides the circle until fire fighting starts again.
            EnableProgressCircle(false);
        }

        public void SetTime(float time)
        {
            elapsedTime.text = TextUtils.TimeFormater(time);

            // RoundToInt makes the warning fire during the second around 15, so 14.6 rounds to 15.
            // Once on, it stays on until a level load, the start of fire fighting or a circle
            // change turns it off.
            if (Mathf.RoundToInt(time) == 15)
            {
                WarningAnim = true;
            }
        }

        bool _warningAnim = true;
        public bool WarningAnim
        {
            get
            {
                return _warningAnim;
            }
            set
            {
                // Acts only on a change: on plays the warning and turns the timer red, and off
                // stops and rewinds it and returns the timer to white.
                if (value != _warningAnim)
                {
                    _warningAnim = value;
                    if (value)
                    {
                        warningAnim.Play();
                        elapsedTime.topColor = Color.red;
                        elapsedTime.botColor = Color.red;
                    }
                    else
                    {
                        warningAnim.Stop();
                        warningAnim.Rewind();
                        elapsedTime.topColor = Color.white;
                        elapsedTime.botColor = Color.white;
                    }
                }
            }
        }

        void EnableProgressCircle(bool val)
        {
            if (progressCircleState != val)
            {
                // Any circle change also clears the timer warning.
                WarningAnim = false;
                progressCircleState = val;
                if (val)
                {
                    // A hide that is still pending would deactivate the circle when this show ends.
                    progressCircleAnim.AnimationFinished -= ProgressCircleAnim_AnimationFinished;
                    progressCircle.SetActive(true);
                    fireProgressImage.fillAmount = 0;
                    progressCircleAnim.Play();
                }
                else
                {
                    // Hiding is deferred: the circle stays active while the reverse animation
                    // plays and is deactivated by the finish handler, which removes itself.
                    progressCircleAnim.PlayReverse();
                    progressCircleAnim.AnimationFinished += ProgressCircleAnim_AnimationFinished;
                }
            }
        }

        void ProgressCircleAnim_AnimationFinished(GameObjectAnimation obj)
        {
            progressCircleAnim.AnimationFinished -= ProgressCircleAnim_AnimationFinished;
            progressCircle.SetActive(false);
        }
    }
}
