/*
 * Menu button that starts a fire patrol run. On touch-up it hides advert icons, picks a FireLevel_
 * scene name, writes sandbox settings with the fire truck into GameSettings and loads the game
 * scene. It also shows the best patrol score stored in PlayerPrefs. The touch handler is added in
 * Start and removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;

using Settings;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Utils;

namespace ParkingGame.FirePatrol
{
	[RequireComponent(typeof(Button))]
	public class FirePatrolButton : MonoBehaviour 
	{
        [SerializeField]
        private ObserverCollider observerCollider;

        [SerializeField]
        private exSpriteFont fireFightPoints;

        public bool multipleLevels = false;
        private int prevFireLevel = 0;

        private readonly string fireLevelName = "FireLevel_";
        private readonly int totalNumOfFireLevels = 5;

        void OnDestroy()
        {
            observerCollider.TouchUp -= ObserverCollider_TouchUp;
        }

        void Awake() 
		{
            // Set on Awake; StartFirePatrol later overwrites GameMode with Sandbox before loading.
            GameSettings.Instance.levelSettings.GameMode = GameMode.Dubai;
		}

		void Start() 
		{
            observerCollider.TouchUp += ObserverCollider_TouchUp;
            
            UpdateFireFightPoints();
        }

        void ObserverCollider_TouchUp(ObserverTouch touch)
        {
            StartCoroutine("StartFirePatrol");
        }

        void PluginManager_PluginManagerIsReadyEvent()
        {
        }

        void UpdateFireFightPoints()
        {
            int fireFightPointsVal = PlayerPrefs.GetInt(FirePatrolSystem.key_pref_achievedPatrolPointsBest, 0);
            
            fireFightPoints.text = fireFightPointsVal.ToString();
            fireFightPoints.Commit();
        }
        
		IEnumerator StartFirePatrol()
        {
            #region
            AdvertIconManager.Instance.HideAllIcons(0);

            yield return null;

            StringBuilder levelName = new StringBuilder();
            levelName.Append(fireLevelName);

            // pick a level to load            
            int randomLvl = UnityEngine.Random.Range(1, totalNumOfFireLevels + 1);
            if (multipleLevels)
            {
                // With multipleLevels, a roll equal to the previous level is rerolled: with prev
                // 3, rolling 3 keeps rolling until the result is not 3. prevFireLevel starts at 0,
                // so the first pick is never rerolled. Without multipleLevels the level is always
                // 1.
                if (randomLvl == prevFireLevel)
                {
                    while (randomLvl == prevFireLevel)
                    {
                        randomLvl = UnityEngine.Random.Range(1, totalNumOfFireLevels + 1);
                    }
                }

                prevFireLevel = randomLvl;
            } else {
                randomLvl = 1;
            }
            
            // Produces names such as "FireLevel_4".
            levelName.Append(randomLvl.ToString());

            yield return null;

            // load selected fire level
            GameSettings.Instance.levelSettings.LevelName = levelName.ToString();
            GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Normal;
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.Fire_truck_v2;
            
            LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
            #endregion
		}
	}
}
