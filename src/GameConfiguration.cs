/*
 * Scene-persistent settings component. On Awake it publishes itself and the debug flag statically,
 * toggles the debug canvas, logger and input recorder by that flag, and applies the notification
 * setting. Start caps the frame rate at 60.
 */
using UnityEngine;
using Assets.Scripts;

public class GameConfiguration:MonoBehaviour 
{
    public static GameConfiguration instance;

	[SerializeField] private bool _debugMode;
	[SerializeField] private bool _useNotifications = true;
	[SerializeField] private GameObject _SRLogger;
	[SerializeField] private GameObject _debugCanvas;

	public static bool DebugMode;

	void Awake () 
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		DebugMode = _debugMode;

		_debugCanvas.SetActive (DebugMode);

		if(_debugMode)
			Instantiate(_SRLogger);
		UTNotifications.Manager.Instance.SetNotificationsEnabled (_useNotifications);

        GetComponent<UserInputRecorder>().enabled = _debugMode;
	}

	void Start () 
	{
		Application.targetFrameRate = 60;
	}

}
