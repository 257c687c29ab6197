using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Utils
{
	public class LoadSceneAdditiveIfNotLoaded : MonoBehaviour
	{
		[SerializeField, Tooltip("The number of the scene in build settings")]
		private int _sceneToLoad = -1; 	// Number of the scene in build settings to load additively

		/// <summary>
		/// -1 is the field's unset default. Otherwise the scene is loaded additively only if no
		/// open scene already has this build index, so repeated Awake calls or several copies of
		/// this component load it just once.
		/// </summary>
		private void Awake() {
			if(_sceneToLoad == -1) {
				Debug.LogError("No scene selected");
				return;
			}
			
			// loop through all open scenes
			for(int loadedSceneIndex = 0; loadedSceneIndex < SceneManager.sceneCount; loadedSceneIndex++) {
				// check if scene is already loaded
				if(SceneManager.GetSceneAt(loadedSceneIndex).buildIndex == _sceneToLoad) {
					// already loaded - return
					return;
				}
			}
			
			// remember the current active scene
			Scene lastActiveScene = SceneManager.GetActiveScene();
			
			// not yet loaded - load additive
			SceneManager.LoadScene(_sceneToLoad, LoadSceneMode.Additive);
			
			// restore last active scene
			SceneManager.SetActiveScene(lastActiveScene);
		}
	}
}
