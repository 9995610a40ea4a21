using System.Collections;
using UnityEngine;

namespace Velnotia {

	public class LoadingSceneController : MonoBehaviour {

		static UnityLogger.ILog Log;


	public static void LoadScene(string sceneName) {
		CoreConfig.NextScene = sceneName;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScene");
	}

	static bool IsBundle = false;
	static string BudnleToLoad = string.Empty;
	public static void LoadBundle(string bundleName) {
		if (!BundleUtils.BundleExistsAndValid(bundleName)) {
			Log.Err ("Trying to load not valid bundle");
			return;
		}

		IsBundle = true;
		BudnleToLoad = bundleName;

		UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadScene");
	}

	public static void RestartCurrent() {
		if (AssetBundleManager.Instance.BundleLoaded()) {
			IsBundle = true;
		}
		CoreConfig.NextScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScene");
	}

	public static string CurrentSceneName
	{
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}
	
		public ProgressBar progressBar;
		public float minimumLoadTime;

		float _timePassed = 0;

		AsyncOperation _async = null;

		static LoadingSceneController()
		{
			Log = UnityLogger.LogManager.GetLogger("Loading Scene");
		}

		static bool _isInited;

		void Start () {
			
			GlobalAudioManager.StopAllSounds ();

			AdsController.Instance.FetchRewarded ();

			string nextLevel;
			if (!_isInited) {
				_isInited = true;
				nextLevel = RpgData.IsGameTutorialEnded ? "StartSceneIsland" : "TutorialSceneIsland";
			} else {
				nextLevel = CoreConfig.NextScene;
			}

			if (string.IsNullOrEmpty (nextLevel)) {
				nextLevel = "StartSceneIsland";
			}

			Log.InfoF ("[{0}] : nextLevel: {1}", name, nextLevel);

			if (IsBundle) {
				IsBundle = false;

				if (BudnleToLoad != AssetBundleManager.Instance.LoadedBundleName) {
					AssetBundleManager.Instance.UnloadBundle ();
					AssetBundleManager.Instance.LoadBundle (BudnleToLoad);
				}

				CoreConfig.NextScene = AssetBundleManager.BundleSceneName;

				nextLevel = CoreConfig.NextScene;
			} else {
				AssetBundleManager.Instance.UnloadBundle ();
			}

			StartCoroutine(StartLevelLoad(nextLevel));
		}

		void Update() {
			if(_async != null) {
				_timePassed += Time.deltaTime;
				if (_timePassed > minimumLoadTime && _async.progress >= 0.9f) {
					_async.allowSceneActivation = true;
					if (_async.isDone) {// hacks to beable to update ProgressBar
						progressBar.SetProgress(0);
					}
					else {
						progressBar.SetProgress(1f - _async.progress / 0.9f);
					}
				}

				if (_async.progress < 0.9f) {
					progressBar.SetProgress(1f - _async.progress);
				}
			}
		}

		IEnumerator StartLevelLoad(string nextLevel) {
			
			#if (UNITY_ANDROID || UNITY_IOS) && !UNITY_EDITOR
			UnityEngine.QualitySettings.SetQualityLevel((int)RpgData.QualityLevel);
			#endif

			_async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextLevel);
				if (_async == null) {
					Log.ErrF("Scene [{0}] can't be loaded", nextLevel);
					yield break;
				}
			_async.allowSceneActivation = false;
			yield return _async;
		}

	}
}
