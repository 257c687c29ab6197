/*
 * Loads, waits for and unloads scenes by build index. A static array of loading flags, one per
 * scene in build settings, keeps a scene from being requested twice while a load is in progress.
 * Each flag is cleared by a WaitForScene promise once the scene reports loaded or the 5 s wait
 * times out. The wait and ensure helpers turn scene state into promises through
 * PromiseUtils.WaitForCondition. The unload methods are coroutines that unload one scene at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MideRel.Utils.DalbeNia;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Utils
{
	public static class SceneUtil
	{
		public static bool IsPlaying { get; private set; } = true;

		/// <summary>
		/// Sized to the number of scenes in build settings when the class first initialises. An
		/// index outside that range throws.
		/// </summary>
		private static readonly bool[] _sceneLoading;

		static SceneUtil()
		{
			var sceneCount = SceneManager.sceneCountInBuildSettings;
			_sceneLoading = new bool[sceneCount];
		}

		public static bool IsSceneLoaded(int sceneIndex)
		{
			var scene = SceneManager.GetSceneByBuildIndex(sceneIndex);
			return scene.isLoaded;
		}

		private static bool IsSceneLoading(int sceneIndex)
		{
			return _sceneLoading[sceneIndex];
		}

		public static bool TryLoadSceneSingle(int sceneIndex, bool loadAsync = false)
		{
			return InternalTryLoadScene(sceneIndex, LoadSceneMode.Single, loadAsync);
		}

		public static bool TryLoadSceneAdditive(int sceneIndex, bool loadAsync = false)
		{
			return InternalTryLoadScene(sceneIndex, LoadSceneMode.Additive, loadAsync);
		}

		/// <summary>
		/// Returns false only when the scene is already loaded. It returns true both when this call
		/// starts a load and when a load is already in progress.
		/// </summary>
		private static bool InternalTryLoadScene(int sceneIndex, LoadSceneMode loadSceneMode, bool loadAsync = false)
		{
			if(IsSceneLoaded(sceneIndex))
			{
				return false;
			}
			
			if(IsSceneLoading(sceneIndex))
			{
				return true;
			}
			
			// Set before loading so repeat calls in the same frame don't load the scene twice. It
			// is cleared once WaitForScene sees the scene loaded or gives up on it.
			_sceneLoading[sceneIndex] = true;
			if(loadAsync)
			{
				SceneManager.LoadSceneAsync(sceneIndex, loadSceneMode);
			}
			else
			{
				SceneManager.LoadScene(sceneIndex, loadSceneMode);
			}

			var wait = WaitForScene(sceneIndex);
			// The flag is cleared either way: on rejection after the default 5 s timeout, or when
			// the scene reports loaded.
			wait.Catch(exception => { _sceneLoading[sceneIndex] = false; });
			wait.Done(() => { _sceneLoading[sceneIndex] = false; });
			return true;
		}

		public static IPromise WaitForScene(int sceneIndex, float timeout = 5f)
		{
			return PromiseUtils.WaitForCondition(() => IsSceneLoaded(sceneIndex), timeout);
		}

		public static IPromise WaitForActiveScene(int sceneIndex, float timeout = 5f)
		{
			return PromiseUtils.WaitForCondition(() => SceneManager.GetActiveScene().buildIndex == sceneIndex, timeout);
		}

		public static IPromise WaitForActiveScene(int[] scenesIndex, float timeout = 5f)
		{
			// Resolves as soon as the active scene's build index matches any entry in the array.
			return PromiseUtils.WaitForCondition(() => scenesIndex.Any(sceneIndex => sceneIndex == SceneManager.GetActiveScene().buildIndex), timeout);
		}

		public static IEnumerator UnloadAllScenes(params int[] scenesToKeep)
		{
			var scenesIndexToUnloadList = new List<int>();
			// Collects the build index of every loaded scene not in the keep list. Passing no
			// indices marks every loaded scene for unloading.
			for (var i = 0; i < SceneManager.sceneCount; i++)
			{
				var scene = SceneManager.GetSceneAt(i);
				var sceneIndex = scene.buildIndex;
				if (!scenesToKeep.Contains(sceneIndex))
				{
					scenesIndexToUnloadList.Add(sceneIndex);
				}
			}

			yield return UnloadScenes(scenesIndexToUnloadList.ToArray());
		}

		public static IEnumerator UnloadScenes(params int[] scenesToUnload)
		{
			if (scenesToUnload == null || scenesToUnload.Length == 0)
			{
				yield break;
			}

			var scenesToUnloadCount = scenesToUnload.Length;
			for (var sceneIndex = 0; sceneIndex < scenesToUnloadCount; sceneIndex++)
			{
				var sceneIndexToUnload = scenesToUnload[sceneIndex];
				if (!IsSceneLoaded(sceneIndexToUnload))
				{
					continue;
				}

				// Each unload finishes before the next one starts. Scenes that are not loaded are
				// skipped.
				yield return SceneManager.UnloadSceneAsync(sceneIndexToUnload);
			}
		}

		public static IPromise EnsureScenesLoadAdditive(params int[] sceneIndexesToEnsureLoaded)
		{
			var promise = new Promise();
			var loadedAnyScene = false;
			foreach (var sceneIndex in sceneIndexesToEnsureLoaded)
			{
				// The call comes before `||` so every scene is tried. Written the other way round,
				// short-circuiting would skip the rest after the first load.
				loadedAnyScene = TryLoadSceneAdditive(sceneIndex) || loadedAnyScene;
			}

			if (loadedAnyScene)
			{
				// When any load was started or was already in progress, resolution waits one
				// frame. Otherwise the promise resolves right away.
				PromiseUtils.WaitForEndOfFrame().Done(() => { promise.Resolve(); });
			}
			else
			{
				promise.Resolve();
			}
			
			return promise;
		}

		public static void EnsureScenesLoadAdditiveBeforeAction(System.Action action, params int[] sceneIndexesToEnsureLoaded)
		{
			var loadedAnyScene = false;
			foreach (var sceneIndex in sceneIndexesToEnsureLoaded)
			{
				loadedAnyScene = TryLoadSceneAdditive(sceneIndex) || loadedAnyScene;
			}

			if (loadedAnyScene)
			{
				// As with EnsureScenesLoadAdditive, the action runs one frame later if any load
				// was started or in progress, and runs at once otherwise.
				PromiseUtils.WaitForEndOfFrame().Then(() =>
				{
					action.SafeInvoke();
				});
				return;
			}
			
			action.SafeInvoke();
		}

		public static Scene[] GetActiveScenesInHierarchy()
		{
			// Returns every loaded scene, in SceneManager order, as a snapshot that later loads do
			// not change.
			var scenes = new Scene[SceneManager.sceneCount];
			for (var i = 0; i < SceneManager.sceneCount; i++)
			{
				var scene = SceneManager.GetSceneAt(i);
				scenes[i] = scene;
			}

			return scenes;
		}
	}
}
