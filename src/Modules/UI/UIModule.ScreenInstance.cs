/*
 * Tracks one screen type's prefab through its lifecycle: fetching the asset, instantiating a view
 * with an added controller, revealing it with an intro, hiding it with an outro, and destroying
 * it. State is a set of EViewState flags that each step sets and clears. The IsX queries test
 * single bits, so several flags can hold at once, such as Loaded with Hidden. Load builds a new
 * view in the incoming slot with its canvas disabled. Reveal then makes it the current instance,
 * destroying or playing out the previous one. Asset fetches go through the module's static asset
 * bundle module, so module initialization must come before any load.
 */
using System;
using System.Collections;
using Torrotor.Unity.AssetBundle;
using Core.Interface;
using Modules.AssetBundle;
using UnityEngine;
using Util;

namespace Modules.UI
{
    public partial class UIModule
    {
        /// <summary>
        /// One per configured screen type, created at module start and reused across loads; Unload
        /// returns it to the None state rather than discarding it.
        /// </summary>
        public class ScreenInstance : IDisposable
        {
            AssetPath assetPath;
            /// <summary>
            /// Bit flags; starts at Hidden, and Unload resets it to None, which IsUnloaded compares
            /// against exactly.
            /// </summary>
            EViewState state;
            /// <summary>
            /// Kept after the first fetch, so SoftLoad and every later Load reuse it instead of
            /// requesting the asset again; nothing here clears it.
            /// </summary>
            IAssetRequest<GameObject> assetRequest;
            EScreen type;
            /// <summary>
            /// Layer object the view was placed under; its name is parsed back into the EViewLayer
            /// when sorting settings are applied.
            /// </summary>
            GameObject parent;
            ScreenConfig config;

            /// <summary>
            /// instance is the view currently or last shown; incomingInstance is the newest one
            /// built by Load. After Reveal both point at the same view until the next Load replaces
            /// incomingInstance.
            /// </summary>
            IScreenView instance;
            IScreenController instanceController;
            IScreenView incomingInstance;

            public IScreenView Instance { get { return instance; } }
            public IScreenController InstanceController { get { return instanceController; } }
            public EViewState State { get { return state; } }
            public ScreenConfig Config { get { return config; } }
            public EScreen Type { get { return type; } }
            public IScreenView IncomingInstance { get { return incomingInstance; } }

            public ScreenInstance(AssetPath path, EScreen type, ScreenConfig config)
            {
                assetPath = path;
                this.type = type;
                this.config = config;
                state = EViewState.Hidden;
            }

            public void Dispose()
            {
                Unload();
                state = EViewState.None;
            }


            /// <summary>
            /// Preloads each configured auxiliary screen that no layer holds yet, waiting for each
            /// in turn, and arranges for it to be revealed when this screen's per-type reveal event
            /// fires. Auxiliary screens already on a layer are left as they are and get no
            /// listener.
            /// </summary>
            private IEnumerator ShowAuxiliaryScreens()
            {
                //this step should wait for the instantiated prefab to have their on init already configured. 
                //This is important since it allows the screen to close (not show) whatever auxiliary screen that 
                //is not supposed to show after the screen itself has done so.
                yield return null;
                IUIModule uiModule = GameEngine.Module<IUIModule>();
                for (int i = 0; i < config.AuxiliaryScreens.Count; i++)
                {
                    if (uiModule.GetViewLayer(config.AuxiliaryScreens[i]) == null)
                    {
                        var currentScreen = config.AuxiliaryScreens[i];
                        uiModule.PreloadView(currentScreen, EViewLayer.Auxiliary);
                        // If PreloadView refused because the auxiliary screen is already loaded,
                        // the type never enters transition and the loop exits at once.
                        while (uiModule.IsTransitioning(currentScreen)
                            && !uiModule.IsViewLoaded(currentScreen))
                        {
                            yield return null;
                        }

                        // currentScreen is a fresh variable per iteration, so each listener
                        // reveals its own auxiliary screen; the reveal event fires from the reveal
                        // trigger, before this screen's intro plays.
                        uiModule.OnViewOfTypeReveal(type).AddConsumableListener(() =>
                        {
                            uiModule.RevealView(currentScreen, new RevealViewParameters());
                        });
                    }
                }
            }

            /// <summary>
            /// Jumps straight to Hidden without an outro, dropping any Revealing, Revealed or
            /// Hiding flag while keeping Loaded, and disables the root canvas so the view stops
            /// drawing but stays in the hierarchy.
            /// </summary>
            public void ForceHide()
            {
                state = (state & ~EViewState.Revealing) | EViewState.Hidden;
                state = (state & ~EViewState.Revealed) | EViewState.Hidden;
                state = (state & ~EViewState.Hiding) | EViewState.Hidden;
                state = state | EViewState.Hidden;

                if (instance != null && instance.Visual != null)
                {
                    instance.Visual.GetComponent<Canvas>().enabled = false;
                }
            }

            /// <summary>
            /// Looks the component up on the current instance, which is null until the first
            /// Reveal; calling this before then throws a NullReferenceException.
            /// </summary>
            public T GetView<T>() where T : IScreenView
            {
                return instance.Visual.GetComponent<T>();
            }

            /// <summary>
            /// Plays the outro of a view that is no longer current while recording Hiding, then
            /// Hidden, on this screen's flags; Reveal uses it after the incoming view has already
            /// taken the current slot.
            /// </summary>
            public IEnumerator HideAnother(IScreenView otherInstance, String outro)
            {
                state = (state & ~EViewState.Revealed) | EViewState.Hiding;
                yield return otherInstance.Outro(outro);
                state = (state & ~EViewState.Hiding) | EViewState.Hidden;

                otherInstance.Visual.GetComponent<Canvas>().enabled = false;
            }

            /// <summary>
            /// The flags change even with no current instance: Revealed is cleared and Hidden set,
            /// and only the outro and the canvas switch-off are skipped.
            /// </summary>
            public IEnumerator Hide(String outro)
            {
                state = (state & ~EViewState.Revealed) | EViewState.Hiding;

                if (instance != null)
                {
                    yield return instance.Outro(outro);
                }

                state = (state & ~EViewState.Hiding) | EViewState.Hidden;

                if (instance != null)
                {
                    instance.Visual.GetComponent<Canvas>().enabled = false;
                }
            }

            /// <summary>
            /// Each test checks one bit, so a freshly loaded view reports IsLoaded and IsHidden
            /// together.
            /// </summary>
            public bool IsLoaded()
            {
                return (state & EViewState.Loaded) > 0;
            }

            public bool IsHiding()
            {
                return (state & EViewState.Hiding) > 0;
            }

            public bool IsHidden()
            {
                return (state & EViewState.Hidden) > 0;
            }

            public bool IsUnloaded()
            {
                return state == EViewState.None;
            }

            public bool IsRevealed()
            {
                return (state & EViewState.Revealed) > 0;
            }

            /// <summary>
            /// Only fetches the prefab asset, without instantiating; a later Load finds
            /// assetRequest set and skips the fetch. A second call while the first still waits ends
            /// at once, since the request field is already set.
            /// </summary>
            public IEnumerator SoftLoad()
            {
                if (assetRequest == null)
                {
                    assetRequest = assetBundleModule.GetAsset<GameObject>(assetPath);
                    yield return assetRequest;
                }
            }

            /// <summary>
            /// Builds a fresh view in the incoming slot without touching the current one, so a
            /// revealed view stays up until Reveal swaps them. The canvas is switched to the UI
            /// camera and disabled until Reveal enables it. Auxiliary screens are preloaded before
            /// the controller's Init. Loaded is set only after Init finishes, so IsLoaded stays
            /// false for the whole load.
            /// </summary>
            public IEnumerator Load(Type controllerType, IScreenControllerInfo controllerInfo, IScreenViewInfo info, GameObject parent, bool loadExistingScreen, Camera camera)
            {
                this.parent = parent;
                // Loading covers only the asset fetch and is cleared before instantiation.
                state = state | EViewState.Loading;
                if (assetRequest == null)
                {
                    assetRequest = assetBundleModule.GetAsset<GameObject>(assetPath);
                    yield return assetRequest;
                }

                state = state & ~EViewState.Loading;

                GameObject viewGameObject = GameObject.Instantiate(assetRequest.Asset);
                IScreenView newIncomingInstance = viewGameObject.GetComponent<IScreenView>();
                // The as cast yields null if the given type does not implement IScreenController,
                // and the next line then throws.
                instanceController = viewGameObject.AddComponent(controllerType) as IScreenController;
                instanceController.ScreenType = type;
                incomingInstance = newIncomingInstance;
                incomingInstance.ScreenType = type;

                Canvas canvasComponent = incomingInstance.Visual.GetComponent<Canvas>();
                canvasComponent.renderMode = RenderMode.ScreenSpaceCamera;
                canvasComponent.worldCamera = camera;
                canvasComponent.enabled = false;

                incomingInstance.Visual.SetParentAndAlign(parent);

                yield return ShowAuxiliaryScreens();

                yield return instanceController.Init(newIncomingInstance, info, controllerInfo);
                state = state | EViewState.Loaded;
            }

            /// <summary>
            /// Makes the incoming view current and plays its intro. If an older current view is
            /// still revealed, it is either hidden at once (skipOutro) or played out with its outro
            /// after the swap and then destroyed. Any older view that differs from the incoming one
            /// is destroyed. A view that was only hidden and is revealed again is the same object
            /// as incomingInstance and survives.
            /// </summary>
            public IEnumerator Reveal(bool skipIntro, bool skipOutro, String intro, String outro, Action onRevealTrigger)
            {
                if (instance != null)
                {
                    if (IsRevealed() && !IsHiding())
                    {
                        if (skipOutro)
                        {
                            ForceHide();
                        }
                        else
                        {
                            // The new instance becomes current before the old one plays its outro.
                            // That way the check below does not destroy the new instance when the
                            // outro finishes; the old one is destroyed here instead.
                            IScreenView outgoingInstance = instance;
                            instance = incomingInstance;
                            yield return HideAnother(outgoingInstance, outro);
                            GameObject.Destroy(outgoingInstance.Visual);
                        }
                    }
                    // Reached after ForceHide or when the old view was already hidden; in the
                    // outro case instance already equals incomingInstance, so nothing more is
                    // destroyed here.
                    if (instance != incomingInstance)
                    {
                        GameObject.Destroy(instance.Visual);
                    }
                }

                instance = incomingInstance;

                // Sorting is applied before the canvas is enabled and before onRevealTrigger,
                // which in ShowViewAsync re-sorts the layers using the CanvasSortOffset added
                // there.
                InitializeCanvasProperties();

                incomingInstance.Visual.GetComponent<Canvas>().enabled = true;

                state = state & ~EViewState.Hidden;
                state = state & ~EViewState.Hiding;
                state = state | EViewState.Revealing;

                // Reveal listeners run before the intro starts; Revealed is only set once the
                // intro or its skip has finished.
                if(onRevealTrigger != null)
                {
                    onRevealTrigger();
                }

                if (skipIntro)
                {
                    yield return instance.SkipIntro(intro);
                }
                else
                {
                    yield return instance.Intro(intro);
                }
                state = state & ~EViewState.Revealing;
                state = state | EViewState.Revealed;
            }

            /// <summary>
            /// Destroys both the current and the incoming view and resets state to None; the asset
            /// request is kept, so a later Load only instantiates again.
            /// </summary>
            public void Unload()
            {
                if (instance != null)
                {
                    GameObject.Destroy(instance.Visual);
                    instance = null;
                }
                if (incomingInstance != null)
                {
                    GameObject.Destroy(incomingInstance.Visual);
                    incomingInstance = null;
                }
                state = EViewState.None;
            }

            /// <summary>
            /// Puts every canvas and renderer of the current view into the sorting layer named
            /// after its parent layer object and moves orders below 1000 into that layer's band.
            /// Example with a layer whose value is 2 and a parent with 3 children: a canvas at
            /// order 0 becomes 3 + 2000 = 2003, one at 5 becomes 2005, one at 1200 is left alone,
            /// and a renderer at 0 becomes 2000.
            /// </summary>
            private void InitializeCanvasProperties()
            {
                EViewLayer layer;
                // Relies on each layer object being named after its EViewLayer, as
                // InitializeLayers creates them; the parse ignores case.
                if (!EnumUtility.TryParse(parent.name, true, out layer))
                {
                    Debug.LogError("Something went wrong when parsing EViewLayer");
                    return;
                }

                GameObject visual = this.instance.Visual;

                Canvas mainCanvas = visual.GetComponent<Canvas>();

                if(mainCanvas == null)
                {
                    Debug.LogError("View without canvas!");
                    return;
                }

                // Stores the prefab's authored root order before the loop below rewrites it.
                // UpdateCanvasSortingOrders only re-sorts canvases that carry this component. A
                // view revealed again keeps the one added at its first reveal.
                if (mainCanvas.GetComponent<CanvasSortOffset>() == null)
                    mainCanvas.gameObject.AddComponent<CanvasSortOffset>().offset = mainCanvas.sortingOrder;

                // The root canvas is included in this list, so it gets the same treatment; a root
                // order already at 1000 or more from an earlier reveal is left as is.
                Canvas[] canvases = visual.GetComponentsInChildren<Canvas>();
                for (int i = 0; i < canvases.Length; ++i)
                {
                    canvases[i].overrideSorting = true;
                    canvases[i].sortingLayerName = layer.ToString();
                    // If their layer order is between 0-999, assume a desired specific ranking and ignore it
                    // If the view doesn't define the sorting order for its elements, assume after the parent
                    if (canvases[i].sortingOrder < UIModule.LAYER_SORTING_OFFSET)
                    {
                        canvases[i].sortingOrder = (canvases[i].sortingOrder == 0 ? parent.transform.childCount : canvases[i].sortingOrder) + UIModule.LAYER_SORTING_OFFSET * (int)layer;
                    }
                }
                Renderer[] renderers = visual.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].sortingLayerName = layer.ToString();
                    if (renderers[i].sortingOrder < UIModule.LAYER_SORTING_OFFSET)
                    {
                        renderers[i].sortingOrder = renderers[i].sortingOrder + UIModule.LAYER_SORTING_OFFSET * (int)layer;
                    }
                }
            }
        }
    }
}
