/*
 * Keeps the screen awake while the user interacts, and hands sleep control back to the system
 * after 60 seconds without input. Update treats a held primary mouse button or touch as input and
 * records its time. If the system setting is active, Update switches back to never sleep and
 * restarts the idle coroutine. The coroutine polls every frame until 60 seconds have passed since
 * the last recorded input. It then raises an event whose handler restores the system setting. Only
 * the first instance survives across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class ScreenTimeoutManager : MonoBehaviour
    {
        /// <summary>
        /// The first instance wins; later copies destroy themselves in Awake before Setup runs, so
        /// the handler is subscribed once and only one check runs.
        /// </summary>
        private static ScreenTimeoutManager _instance;

        private readonly Dictionary<SleepTimeoutType, int> _sleepTimeoutDictionary = new Dictionary<SleepTimeoutType, int>()
        {
            {SleepTimeoutType.NeverSleep, SleepTimeout.NeverSleep},
            {SleepTimeoutType.SystemSetting, SleepTimeout.SystemSetting}
        };
    
        private event Action _maxAllowedNoInputTimePassed;

        private const int MAX_ALLOWED_NO_INPUT_TIME = 60;

        private float _lastTouchTime;
    
        private SleepTimeoutType _currentSleepTimeoutType;
        private enum SleepTimeoutType
        {
            NeverSleep,
            SystemSetting
        }

        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }

        private void Initialize()
        {
            Setup();
        }

        private void Setup()
        {
            SetSleepTimeout(SleepTimeoutType.NeverSleep);
            _maxAllowedNoInputTimePassed += OnMaxAllowedNoInputTimePassed;
            StartCoroutine(CheckIfMaxAllowedNoInputTimePassed());
        }

        private void SetSleepTimeout(SleepTimeoutType sleepTimeoutType)
        {
            _currentSleepTimeoutType = sleepTimeoutType;
            Screen.sleepTimeout = _sleepTimeoutDictionary[sleepTimeoutType];
        }

        private void OnMaxAllowedNoInputTimePassed()
        {
            SetSleepTimeout(SleepTimeoutType.SystemSetting);
            
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused == false)
            {
                // Resuming from pause counts as input, so the idle deadline restarts from the
                // resume time.
                UpdateLastUserTouchTime(true);
                TryForceUpdateToNeverSleep(true);
            }
        }

        private void Update()
        {
            // GetMouseButton(0) is true for every frame the button is held, not just the frame it
            // goes down.
            var isTouching = Input.GetMouseButton(0);
            UpdateLastUserTouchTime(isTouching);
            TryForceUpdateToNeverSleep(isTouching);
            
        }

        private void UpdateLastUserTouchTime(bool isTouching)
        {
            // The time only moves forward while input is held, so holding input keeps pushing the
            // deadline back.
            _lastTouchTime = isTouching ? Time.time : _lastTouchTime;
        }

        private void TryForceUpdateToNeverSleep(bool isTouching)
        {
            // In never-sleep mode the running coroutine already reads the updated _lastTouchTime,
            // so no restart is needed there.
            if (isTouching && _currentSleepTimeoutType == SleepTimeoutType.SystemSetting)
            {
                SetSleepTimeout(SleepTimeoutType.NeverSleep);
                // Stopping first ensures only one idle check runs after the restart.
                StopAllCoroutines();
                StartCoroutine(CheckIfMaxAllowedNoInputTimePassed());
            }
        }

        private IEnumerator CheckIfMaxAllowedNoInputTimePassed()
        {
            // For example, a last input at 10s keeps the loop running while 70 > Time.time, and
            // the loop exits on the first frame at 70s or later.
            while (_lastTouchTime + MAX_ALLOWED_NO_INPUT_TIME > Time.time)
            {
                yield return null;
            }

            AnimationUtils.SafeInvoke(_maxAllowedNoInputTimePassed);
        }
    }
}
