/*
 * Boots the app: it configures server URLs and the download plugins, updates asset bundles,
 * initializes the game modules and then hands control from the launch screen to the welcome
 * screen. Control runs from Start to UpdateAssetBundle to InitGameEngine as chained coroutines on
 * this object. The object is kept across scene loads, so the chain survives the unloading of scene
 * 0 at the end. The launch screen is told when loading finishes, and its NextClicked event sets
 * the flag that InitGameEngine waits on.
 */
using System;
using System.Collections;
using Torrotor.Unity.AssetBundle;
using Torrotor.Unity.AssetBundle.Updater;
using Torrotor.Unity.FileDownloader;
using Core.Interface;
using Core.Modules;
using Modules;
using Modules.AssetBundle;
using Modules.GameLoop;
using Modules.UI;
using Networking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Util;

namespace Core
{
    public class AppLauncher : MonoBehaviour
    {
        private IUpdateProcess gameUpdateProcess;
        private BuildInfo buildInfo;
        [SerializeField] private AppLaunchScreen launchScreen;
        private bool leaveLoadingScreen;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Application.runInBackground = false;
        }

        private void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            buildInfo = new BuildInfo();
            // Base URLs must be set before any EndPoint builds a request, since each request takes
            // them at creation time.
            EndPoint.UpdateBaseUrl(buildInfo.ServerUrls);

            FileDownloaderPlugin.Init(Debug.unityLogger, 2, 2, HasInternetAccess);
            AssetBundlePlugin.Init(new CoroutineRunner(CoroutineComponent.Instance.StartCoroutine),
                                      new AssetBundleDownloader(),
                                      HasInternetAccess,
                                      Debug.unityLogger);

            launchScreen.NextClicked += LaunchScreenOnNextClicked;
            StartDownloadAssetBundle();
        }

        private void LaunchScreenOnNextClicked()
        {
            // Unsubscribes on the first call because the launch screen can raise NextClicked again
            // on later frames.
            launchScreen.NextClicked -= LaunchScreenOnNextClicked;
            leaveLoadingScreen = true;
        }

        /// <summary>
        /// Passed to both plugins as their connectivity check; it always reports access.
        /// </summary>
        private bool HasInternetAccess()
        {
            return true;
        }

        private void StartDownloadAssetBundle()
        {
            StartCoroutine(UpdateAssetBundle());
        }

        private IEnumerator FetchDownloadSize(string gameVersion, Action<long> callback)
        {
            var fetchSizeProcess = AssetBundlePlugin.Instance.FetchSize(buildInfo.AssetbundleSource,
                                                                         "dev",
                                                                         gameVersion, 
                                                                         (bundle) => true);
            // Waits for the plugin's size query to finish, then passes the reported Size to the
            // callback.
            yield return fetchSizeProcess;
            
            callback(fetchSizeProcess.Size);
        }

        private IEnumerator UpdateAssetBundle()
        {
            var gameVersion = Application.version;
            
            gameUpdateProcess = AssetBundlePlugin.Instance.StartUpdating(buildInfo.AssetbundleSource,
                                                                          "dev",
                                                                          gameVersion,
                                                                          true);
            yield return gameUpdateProcess.Coroutine;
            // On failure the code and each error are logged and the chain stops here.
            // InitGameEngine never runs, LoadingComplete is never called, and the launch screen
            // stays up.
            if (gameUpdateProcess.Code != GameUpdateCode.success)
            {
                // Something is on fire!
                Debug.LogError(gameUpdateProcess.Code);
                foreach (var error in gameUpdateProcess.Errors)
                {
                    Debug.LogException(error);
                }
                yield break;
            }
            StartCoroutine(InitGameEngine(gameUpdateProcess));
        }

        private IEnumerator InitGameEngine(IUpdateProcess updateProcess)
        {
            var initializer = new ModuleInitializer(updateProcess, buildInfo);
            // The engine is created before the modules are initialized. The instance is not kept
            // here; the later steps reach modules through GameEngine.Module<T>().
            new GameEngine(initializer.Modules);

            // Progress reports from module initialization are ignored.
            yield return initializer.InitModules(percent => { });

            launchScreen.LoadingComplete();

            // Waits frame by frame until the launch screen's NextClicked handler sets the flag.
            while (!leaveLoadingScreen)
            {
                yield return null;
            }

            // Started as its own coroutine rather than awaited, so the outro plays while the
            // transition view opens.
            StartCoroutine(launchScreen.CloseScreen());

            yield return GameEngine.Module<IUIModule>().ShowViewAsync(EScreen.SceneTransitionScreenView, EViewLayer.Prompt, null, null, default(ShowViewParameters));
            yield return GameEngine.Module<IGameLoopModule>().GoToWelcomeScreen(false);
            // Unloads the scene at build index 0; this object lives on because of
            // DontDestroyOnLoad in Awake.
            yield return SceneManager.UnloadSceneAsync(0);
        }
    }
}
