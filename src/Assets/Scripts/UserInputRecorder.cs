/*
 * Records a player's tile pickups and drops, the random seed of each game and the runtime log, so
 * a session can be sent as JSON and later replayed. Start subscribes to the scene's PickedUp,
 * Dropped and Started events and to the log callback, and OnDestroy removes them. At each game
 * start, unless replaying, a fresh recording is made and UnityEngine.Random is seeded from it.
 * Replay re-seeds with the stored seed, starts play and reissues each interaction in order from a
 * coroutine. Reports write the current recording to PlayerPrefs and open a mail link carrying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts
{
    public class UserInputRecorder : MonoBehaviour
    {
        /// <summary>
        /// When set in the inspector, Start replays _jsonRecorded at once, and OnStartGame keeps
        /// the current recording instead of making a new one.
        /// </summary>
        [SerializeField]
        private bool _playReport;
        [SerializeField]
        private string _jsonRecorded;
        
        private int _counter;
        
        /// <summary>
        /// Applied to Time.timeScale only while a replay runs; WaitForSeconds uses scaled time, so
        /// this stretches or shortens the gaps between replayed interactions.
        /// </summary>
        public float timeScale;

        private UserRecording _recording = new UserRecording();
        
        void Start()
        {
            var scene = FindObjectOfType<GameScene>();
            // The return comes before every subscription, so without a GameScene the log callback
            // is not hooked either.
            if (scene == null)
            {
                return;
            }
            scene.PickedUp += OnPickedUp;
            scene.Dropped += OnDropped;
            scene.Started += OnStartGame;
            if (_playReport)
            {
                var recording = JsonConvert.DeserializeObject<UserRecording>(_jsonRecorded);
                Replay(recording);
                Debug.Log(recording.Log);
            }
            Application.logMessageReceivedThreaded += LogCallback;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                PlayerPrefs.SetString("Report", JsonConvert.SerializeObject(_recording));
                ReportBug();
            } else if (Input.GetKeyDown(KeyCode.J))
            {
                var recording = JsonConvert.DeserializeObject<UserRecording>(_jsonRecorded);
                Replay(recording);
            }
        }

        void OnDestroy()
        {
            Application.logMessageReceivedThreaded -= LogCallback;
            var scene = FindObjectOfType<GameScene>();
            if (scene == null)
            {
                return;
            }
            scene.PickedUp -= OnPickedUp;
            scene.Dropped -= OnDropped;
            scene.Started -= OnStartGame;
        }

        public void Replay(UserRecording recording)
        {
            // Seeding before play starts lets the game draw the same random values as the recorded
            // session, provided the same calls happen in the same order.
            UnityEngine.Random.InitState(recording.Seed);
            FindObjectOfType<GameScene>().OnClickPlay();
            StartCoroutine(ReplayInternal(recording.Interactions));
        }
        private IEnumerator ReplayInternal(List<TileInteraction> interactions)
        {
            var gameScene = FindObjectOfType<GameScene>();
            Time.timeScale = timeScale;
            foreach (var interaction in interactions)
            {
                // The gap is two scaled seconds, so with timeScale 2 each interaction follows the
                // last one real second later.
                yield return new WaitForSeconds(2f);
                ReplayInteraction(interaction, gameScene);
            }
            // Reached only after every interaction has run; a coroutine stopped early leaves the
            // replay time scale in place.
            Time.timeScale = 1f;
        }

        private static void ReplayInteraction(TileInteraction interaction, GameScene gameScene)
        {
            switch (interaction.Type)
            {
                case TileInteractionType.PickedUp:
                    gameScene.TryPickup(interaction.Column);
                    break;
                case TileInteractionType.Dropped:
                    gameScene.DropTile(interaction.Column);
                    break;
                default:
                    // Any other type ends the coroutine with this exception, so the interactions
                    // after it are not replayed.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OnClickReport()
        {
            // The counter is compared before it is incremented: calls one to five return, the
            // sixth sees 5, sends the report and resets it to 0, so every sixth click sends a
            // report.
            if (_counter++ < 5)
            {
                return;
            }
            PlayerPrefs.SetString("Report", JsonConvert.SerializeObject(_recording));
            ReportBug();
            _counter = 0;
        }
        
        public void ReportBug()
        {
            var jsonRecorded = JsonConvert.SerializeObject(_recording);
            Application.OpenURL("mailto:bugs@studio.example?subject=Bug report&body=" + WWW.EscapeURL(jsonRecorded));
        }
        
        private void OnStartGame(bool state)
        {
            if (!state)
            {
                return;
            }

            if (_playReport)
            {
                return;
            }

            _recording = new UserRecording();
            // Millisecond ranges from 0 to 999, so only a thousand distinct seeds can occur.
            _recording.Seed = DateTime.Now.Millisecond;
            UnityEngine.Random.InitState(_recording.Seed);
        }

        private void OnDropped(int column)
        {
            _recording.Interactions.Add(new TileInteraction(TileInteractionType.Dropped, column, Time.realtimeSinceStartup));
        }

        private void OnPickedUp(int column)
        {
            _recording.Interactions.Add(new TileInteraction(TileInteractionType.PickedUp, column, Time.realtimeSinceStartup));
        }

        private void LogCallback(string log, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                // Errors and exceptions get a separator line so they stand out; warnings are
                // skipped, and every other type is appended plainly with time, type, message and
                // stack trace.
                _recording.Log += "\n  @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ \n" + DateTime.Now.ToLongTimeString() + ": " +
                                  type + "\n" + log + "\n" + stackTrace;
            }
            else if(type != LogType.Warning)
            {
                _recording.Log += "\n" + DateTime.Now.ToLongTimeString() + ": " +
                                  type + "\n" + log + "\n" + stackTrace;
            }
        }
    }


    [JsonObject]
    public class UserRecording
    {
        [JsonProperty]
        public int Seed;
        [JsonProperty]
        public string Log;
        /// <summary>
        /// Never reassigned; OnStartGame replaces the whole UserRecording to start an empty list.
        /// </summary>
        [JsonProperty]
        public readonly List<TileInteraction> Interactions = new List<TileInteraction>();
    }
}
