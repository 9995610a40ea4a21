/*
 * Singleton that keeps its SwimGPWall children active until the player reaches level 4. Start
 * collects the walls and applies the current level, OnEnable subscribes to level-ups one second
 * later, and OnLevelUp deactivates every wall once CurrentLevel reaches MIN_LEVEL.
 * ShowNotification, called by the walls, opens the water-wall UI at most once per RESTORE_TIME
 * seconds, with Update counting the cooldown down to 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velnotia
{
    public class SwimGPManager : MonoBehaviour
    {
        private const int MIN_LEVEL = 4;
        private const int RESTORE_TIME = 6;
        
        public static SwimGPManager I;
        private List<SwimGPWall> _walls = new List<SwimGPWall>();

        private float _restoreTime;

        void OnEnable()
        {
            StartCoroutine(subscribe(1f));
        }

        void OnDisable()
        {
            RpgPlayerController.Instance.RPGSYS.OnLevelUp -= OnLevelUp;
        }

        void Awake()
        {
            if (I != null && I != this)
            {
                // A second instance removes only this component, not its GameObject.
                Destroy(this);
                return;
            }
            
            I = this;
        }

        void Start()
        {
            _walls = GetComponentsInChildren<SwimGPWall>().ToList();
            OnLevelUp(RpgPlayerController.Instance.RPGSYS.CurrentLevel);
        }

        void Update()
        {
            if (_restoreTime > 0)
            {
                _restoreTime -= Time.deltaTime;
            }
            else
            {
                _restoreTime = 0;
            }
        }
        
        public void ShowNotification()
        {
            // Opening sets a 6-second cooldown, and calls within that window do nothing.
            if (_restoreTime <= 0)
            {
                if (WaterWallUIController.Instance != null)
                {
                    WaterWallUIController.Instance.Open();
                }
                _restoreTime = RESTORE_TIME;
            }
        }
        
        private void OnLevelUp(int level)
        {
            // Checks CurrentLevel, not the argument; below 4 the walls stay as they are.
            if (RpgPlayerController.Instance.RPGSYS.CurrentLevel >= MIN_LEVEL)
            {
                foreach (var wall in _walls)
                {
                    wall.gameObject.SetActive(false);
                }
            }
        }
        
        
        private IEnumerator subscribe(float time)
        {
            yield return new WaitForSeconds(time);
            RpgPlayerController.Instance.RPGSYS.OnLevelUp += OnLevelUp;
        }
    }
}
