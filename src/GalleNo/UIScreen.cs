/*
 * Base class for UI screens, plus scene-loading helpers. Show and hide call the onShow/onHide
 * hooks and then toggle the GameObject, while enable and disable call their hooks and then toggle
 * input through a CanvasGroup that is fetched or added on first use. The loading section queues
 * scene names, loads them additively one at a time through chained coroutines, and reports
 * progress as the share of queued scenes that are done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;

namespace GalleNo {
	public class UIScreen : MonoBehaviour {

		public static UIScreen currentScreen { get; set; }
		public UIScreen parentScreen { get; set; }

		public EventSystem eventSystem;

		private bool isEnable;

		private CanvasGroup canvasGroup;

		private bool isLoading;
		private int loadingId;
		private float loadingProgress;
		private List<float> loadingValue;
		private List<string> loadingSceneName;

		public virtual void onEnable() {
			isEnable = true;
		}

		public virtual void onDisable() {
			isEnable = false;
		}

		public virtual void onHide() {
		}
		public virtual void onShow() {
		}

		/// <summary>
		/// Reflects only the base onEnable/onDisable hooks, so an override that skips the base call
		/// leaves this value stale.
		/// </summary>
		public virtual bool IsEnable() {
			return isEnable;
		}

		public virtual bool IsVisible() {
			// Uses activeSelf, so a screen under an inactive parent still counts as visible.
			return gameObject.activeSelf;
		}

		public virtual void HideScreen() {
			onHide();
			gameObject.SetActive(false);
		}

		public virtual void ShowScreen() {
			onShow();
			gameObject.SetActive(true);
		}

		public virtual void DisableScreen() {
			onDisable();
			// With interactable and blocksRaycasts both off, clicks pass through to whatever lies
			// behind the screen.
			GetCanvasGroup().interactable = false;
			GetCanvasGroup().blocksRaycasts = false;
		}

		public virtual void EnableScreen() {
			onEnable();
			GetCanvasGroup().interactable = true;
			GetCanvasGroup().blocksRaycasts = true;
		}

		public virtual void DisableEventSystem() {
			if (eventSystem != null) {	
				eventSystem.enabled = false;
			}
		}

		public virtual void EnableEventSystem() {
			if (eventSystem != null) {
				eventSystem.enabled = true;
			}
		}

		/// <summary>
		/// Cached after the first lookup; a CanvasGroup is added when the object has none.
		/// </summary>
		private CanvasGroup GetCanvasGroup() {
			if (canvasGroup == null) {
				canvasGroup = gameObject.GetComponent<CanvasGroup>();

				if (canvasGroup == null) {
					canvasGroup = gameObject.AddComponent<CanvasGroup>();
				}
			}
			return canvasGroup;
		}

		public static void LoadScene(string sceneName) {
			SceneManager.LoadScene(sceneName);
		}

		public static void LoadSceneAdditive(string sceneName) {
			SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
		}

		public static void UnloadSceneAsync(string sceneName) {
			SceneManager.UnloadSceneAsync(sceneName);
		}

		public static bool IsLoaded(string sceneName) {
			Scene scene = SceneManager.GetSceneByName(sceneName);
			return scene.isLoaded;
		}

		public static void SetActiveScene(string sceneName) {
			if (IsLoaded(sceneName)) {
				Scene scene = SceneManager.GetSceneByName(sceneName);
				SceneManager.SetActiveScene(scene);
			}
		}

		#region Loading

		// Receive the scenes name in order to load asynchrinously and sequence.
		public void AddLoadingScene(string sceneName) {
			if (loadingValue == null || loadingSceneName == null) {
				InitLoadingScene();
			}
			// Names already queued or already loaded are skipped, so each scene is loaded at most
			// once per batch.
			if (!loadingSceneName.Exists(delegate (string name) { return name.Equals(sceneName); }) && !IsLoaded(sceneName)) {
				loadingValue.Add(0);
				loadingSceneName.Add(sceneName);
			}
		}

		public void StartLoadingScenes() {
			if (loadingValue == null || loadingValue.Count == 0)
				return;

			if (loadingSceneName.Count > 0) {
				// Only the first scene is started here; each LoadingScene run starts the next one
				// itself.
				StartCoroutine(LoadingScene(loadingSceneName[0]));
			}
		}

		public float GetLoadingProgress() {
			return loadingProgress;
		}

		public bool IsLoadingCompleted() {
			// Approximately absorbs float rounding in the averaged progress.
			return !isLoading && Mathf.Approximately(loadingProgress, 1);
		}

		private void UpdateLoadingProgress() {
			loadingProgress = 0;
			foreach (float value in loadingValue) {
				loadingProgress += value;
			}
			// Averages the per-scene values, each 0 or 1: with three scenes and two loaded,
			// progress is about 0.67.
			loadingProgress /= loadingValue.Count;
		}

		private void InitLoadingScene() {
			loadingValue = new List<float>();
			loadingSceneName = new List<string>();
			isLoading = false;
			loadingProgress = 0;
			loadingId = 0;
		}

		private void ClearLoadingScene() {
			if (loadingValue != null)
				loadingValue.Clear();
			if (loadingSceneName != null)
				loadingSceneName.Clear();
			isLoading = false;
			loadingId = 0;
		}

		private IEnumerator LoadingScene(string sceneName) {
			WaitForSeconds delay = new WaitForSeconds(0.1f);
			// Wait for the loading be available
			while (isLoading) {
				// Polls every 0.1 s so that only one additive load runs at a time.
				yield return delay;
			}
			isLoading = true;

			yield return StartCoroutine(LoadSceneAdditiveAsync(sceneName));

			// loadingId is this scene's index in both lists, so its entry becomes 1 once the load
			// completes.
			loadingValue[loadingId] = 1;
			UpdateLoadingProgress();

			yield return new WaitForSeconds(0.1f);
			isLoading = false;
			loadingId++;
			if (loadingId < loadingSceneName.Count) {
				StartCoroutine(LoadingScene(loadingSceneName[loadingId]));
			}

			if (Mathf.Approximately(loadingProgress, 1)) {
				// When every scene is in, the queue is emptied; loadingProgress stays at 1, so
				// IsLoadingCompleted keeps returning true.
				ClearLoadingScene();
			}
		}

		private IEnumerator LoadSceneAdditiveAsync(string sceneName) {
			yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
		}

		#endregion
	}
}
