/*
 * Manages the game's UI screens by type. It loads its config and UI camera, creates one
 * ScreenInstance per configured screen and one parent object per view layer, then offers preload,
 * show, reveal, hide and close. Each operation checks viewsInTransition, then refuses or, with
 * forceTransition, aborts. Then it starts an outer coroutine recorded in outerTransitions, whose
 * ScreenInstance step runs through HandleInnerCoroutine and is recorded in innerTransitions, so
 * AbortTransition can stop both. Showing on the Main layer replaces the current main view. Events
 * fire around each step, and a frame loop sends the back key to the topmost active view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle;
using Core.Interface;
using DG.Tweening;
using Modules.AssetBundle;
using IAssetBundleModule = Modules.AssetBundle.IAssetBundleModule;
using UnityEngine;
using Util;

namespace Modules.UI
{
    public partial class UIModule : BaseModule, IUIModule, IDisposable
    {
        /// <summary>
        /// Width of each layer's sorting-order band: orders start at the layer's enum value times
        /// 1000, so views on a higher-valued layer sort above a lower one while each stays within
        /// its band.
        /// </summary>
        private const int LAYER_SORTING_OFFSET = 1000;
        /// <summary>
        /// Animation state names used when the parameters give no intro or outro name.
        /// </summary>
        internal const string DEFAULT_INTRO_ANIMATION_STATE = "Intro";
        internal const string DEFAULT_OUTRO_ANIMATION_STATE = "Outro";

        private class ViewDataDictionary : UDictionary<EScreen, ScreenInstance>
        { }

        public Camera UICamera { get { return uiCamera; } }
        
        private Dictionary<EViewLayer, Transform> layers = new Dictionary<EViewLayer, Transform>();
        /// <summary>
        /// Per type, the coroutine running a ScreenInstance step (load, hide or reveal) started by
        /// HandleInnerCoroutine.
        /// </summary>
        private Dictionary<EScreen, Coroutine> innerTransitions = new Dictionary<EScreen, Coroutine>();
        /// <summary>
        /// Per type, the module-level coroutine of a show, hide, close, preload or reveal;
        /// Dictionary.Add throws if the type already has an entry.
        /// </summary>
        private Dictionary<EScreen, Coroutine> outerTransitions = new Dictionary<EScreen, Coroutine>();
        /// <summary>
        /// Types that are busy; a show also lists the type it replaces. List.Remove drops one
        /// occurrence per call.
        /// </summary>
        private List<EScreen> viewsInTransition = new List<EScreen>();
        // The view each running show replaces, so aborting the show releases that view too.
        private Dictionary<EScreen, EScreen> replacedViews = new Dictionary<EScreen, EScreen>();
        /// <summary>
        /// Set only in the show's reveal trigger when the shown layer is Main, and cleared only by
        /// a forced CloseView of that type.
        /// </summary>
        private EScreen? mainView = null;
        
        public EScreen? MainView { get { return mainView; } }

        /// <summary>
        /// One entry per screen in the module config, created in Initialize_Internal and kept for
        /// the module's lifetime.
        /// </summary>
        private ViewDataDictionary viewDictionary = new ViewDataDictionary();
        /// <summary>
        /// Views that finished a show or reveal; the back key goes to the one with the highest root
        /// canvas sorting order, not the latest added.
        /// </summary>
        private List<IScreenView> activeViews = new List<IScreenView>();

        private Camera uiCamera;
        private IAssetRequest<UIModuleConfig> configRequest;
        private IAssetRequest<UIVisualConfig> visualConfigRequest;
        private UIModuleConfig config;
        /// <summary>
        /// Per-type handlers for every EScreen value, created in Initialize_Internal; the
        /// OnViewOfType accessors throw KeyNotFoundException if called before that.
        /// </summary>
        private Dictionary<EScreen, UEventHandler> onHideEvents = new Dictionary<EScreen, UEventHandler>();
        private Dictionary<EScreen, UEventHandler> onHiddenEvents = new Dictionary<EScreen, UEventHandler>();
        private Dictionary<EScreen, UEventHandler> onLoadEvents = new Dictionary<EScreen, UEventHandler>();
        private Dictionary<EScreen, UEventHandler> onRevealEvents = new Dictionary<EScreen, UEventHandler>();
        private Dictionary<EScreen, UEventHandler> onRevealedEvents = new Dictionary<EScreen, UEventHandler>();

        /// <summary>
        /// Static so the nested ScreenInstance, which holds no reference to this module, can fetch
        /// assets; assigned in Initialize_Internal, so screen loads must come after it.
        /// </summary>
        private static IAssetBundleModule assetBundleModule;

        public UEventHandler OnViewOfTypeHide(EScreen type){ return onHideEvents[type]; }

        public UEventHandler OnViewOfTypeHidden(EScreen type){ return onHiddenEvents[type]; }

        public UEventHandler OnViewOfTypeLoaded(EScreen type){ return onLoadEvents[type]; }

        public UEventHandler OnViewOfTypeReveal(EScreen type){ return onRevealEvents[type]; }

        public UEventHandler OnViewOfTypeRevealed(EScreen type){ return onRevealedEvents[type]; }

        public UEventHandler<EScreen> OnViewHide { get; set; }

        public UEventHandler<EScreen> OnViewHidden { get; set; }

        public UEventHandler<EScreen> OnViewLoaded { get; set; }

        public UEventHandler<EScreen> OnViewReveal { get; set; }

        public UEventHandler<EScreen> OnViewRevealed { get; set; }
        
        /// <summary>
        /// The global events exist from construction, unlike the per-type ones created during
        /// initialization.
        /// </summary>
        public UIModule(AssetPath moduleConfigPath) : base(moduleConfigPath)
        {
            OnViewReveal = new UEventHandler<EScreen>();
            OnViewRevealed = new UEventHandler<EScreen>();
            OnViewLoaded = new UEventHandler<EScreen>();
            OnViewHide = new UEventHandler<EScreen>();
            OnViewHidden = new UEventHandler<EScreen>();
        }

        /// <summary>
        /// Order matters: the config loads first because the camera's asset path and the screen
        /// list come from it; per-type events exist for every EScreen value before any screen can
        /// load; layers are built before the back-key loop starts reading them.
        /// </summary>
        protected override IEnumerator Initialize_Internal()
        {
            assetBundleModule = AssetBundleModule;   
            configRequest = AssetBundleModule.GetAsset<UIModuleConfig>(moduleConfigPath);
            yield return configRequest;
            config = configRequest.Asset;

            var cameraAsset = AssetBundleModule.GetAsset<GameObject>(config.UiCamera);
            yield return cameraAsset;

            uiCamera = GameObject.Instantiate(cameraAsset.Asset).GetComponent<Camera>();
            // The camera has already been instantiated, so its asset request can be released.
            cameraAsset.Unload();


            AspectRatioUtility.DetectRatio(uiCamera);
            foreach (EScreen screen in Enum.GetValues(typeof(EScreen)))
            {
                onHideEvents.Add(screen, new UEventHandler());
                onHiddenEvents.Add(screen, new UEventHandler());
                onRevealedEvents.Add(screen, new UEventHandler());
                onRevealEvents.Add(screen, new UEventHandler());
                onLoadEvents.Add(screen, new UEventHandler());
            }

            foreach (var pair in config.ScreenConfigDictionary)
            {
                // Each screen loads from its default variant's asset path.
                viewDictionary.Add(pair.Key, new ScreenInstance(pair.Value.defaultVariant, pair.Key, pair.Value));
            }

            InitializeLayers(ref layers);

            StartCoroutine(DispatchAndroidBackButton());
        }

        #region DISPOSE

        /// <summary>
        /// Releases the config request and path before the base disposal; screen instances and
        /// layer objects are not touched here.
        /// </summary>
        public override void Dispose()
        {
            configRequest.Unload();
            configRequest = null;
            moduleConfigPath = null;
            base.Dispose();
        }

        #endregion
        
        #region TRANSITIONS

        /// <summary>
        /// Stops a running transition of a type midway. The inner step runs as its own coroutine,
        /// so stopping the outer one alone would leave it running. Both handles are removed here
        /// because stopped coroutines never reach their own cleanup. The view a show was replacing
        /// also leaves transition, and the type leaves activeViews. The ScreenInstance flags stay
        /// as the stopped step left them.
        /// </summary>
        private void AbortTransition(EScreen type)
        {
            if (innerTransitions.ContainsKey(type) && innerTransitions[type] != null)
            {
                StopCoroutine(innerTransitions[type]);
                innerTransitions.Remove(type);
            }

            if (outerTransitions.ContainsKey(type) && outerTransitions[type] != null)
            {
                StopCoroutine(outerTransitions[type]);
                outerTransitions.Remove(type);
            }

            if (replacedViews.ContainsKey(type))
            {
                viewsInTransition.Remove(replacedViews[type]);
                replacedViews.Remove(type);
            }

            RemoveFromActiveViews(type);
            viewsInTransition.Remove(type);
        }

        #endregion

        #region CLOSE_VIEW

        /// <summary>
        /// Closes each active child of the layer by its view's screen type; an unknown layer does
        /// nothing. Each close follows CloseView's rules, so the main view or a view in transition
        /// may be skipped with a warning.
        /// </summary>
        public void CloseAllViewsFromLayer(EViewLayer viewLayer, CloseViewParameters specialParameters)
        {
            Transform layer;
            layers.TryGetValue(viewLayer, out layer);

            if (layer != null)
            {
                for (var i = 0; i < layer.childCount; i++)
                {
                    var child = layer.GetChild(i).gameObject;

                    if (child.activeSelf)
                    {
                        var type = child.GetComponent<IScreenView>().ScreenType;
                        CloseView(type, specialParameters);
                    }

                    
                }

            }
        }

        /// <summary>
        /// Closes the auxiliary screens of a loaded screen that no other loaded screen also lists.
        /// Example: if A lists X and Y and a loaded B lists Y, only X is closed. Nothing happens
        /// when the screen is not loaded, sits on no layer or on the Auxiliary layer, or has no
        /// auxiliary screens.
        /// </summary>
        public void CloseAuxiliaryViewsFromScreen(EScreen type, bool skipOutro = false)
        {
            List<EScreen> auxViewsToRemove = new List<EScreen>();
            if (GetViewInstance(type) != null)
            {
                auxViewsToRemove = new List<EScreen>(config.ScreenConfigDictionary[type].AuxiliaryScreens);
            }

            var screenLayer = GetViewLayer(type);

            if (screenLayer == null || 
                screenLayer == EViewLayer.Auxiliary ||
                auxViewsToRemove.Count == 0
            )
            {
                return;
            }

            //If the view is auxiliary we need to look through the open views to see 
            //if we find another view that has the aux view open.
            var activeViewsToLook = viewDictionary
                .Where(x => x.Key != type)
                .ToDictionary(dict => dict.Key, dict => dict.Value)
                .Keys
                .ToList();

            // The query above yields every other configured type; each one that is loaded takes
            // its own auxiliary screens off the close list.
            foreach (EScreen otherType in activeViewsToLook)
            {
                if (GetViewInstance(otherType) != null
                    && !viewDictionary[otherType].IsUnloaded()
                )
                {
                    foreach (var auxScreen in viewDictionary[otherType].Config.AuxiliaryScreens)
                    {
                        auxViewsToRemove.Remove(auxScreen);
                    }

                    //If the auxViewList is empty we have nothing to do.
                    if (auxViewsToRemove.Count == 0)
                    {
                        break;
                    }
                }
            }

            //If there are views to close we close them
            for (var i = 0; i < auxViewsToRemove.Count; i++)
            {
                // These go through CloseView, so an auxiliary screen in transition or set as main
                // view is refused there.
                CloseView(auxViewsToRemove[i], new CloseViewParameters { skipOutro = skipOutro });
            }
        }

        /// <summary>
        /// Hides and then unloads a screen. The main view can only be closed with forceTransition,
        /// which also clears mainView. A type in transition is aborted under forceTransition and
        /// refused otherwise. With skipOutro everything happens now; otherwise CloseViewAsync plays
        /// the outro over later frames.
        /// </summary>
        public void CloseView(EScreen type, CloseViewParameters specialParameters = new CloseViewParameters())
        {
            if (mainView != null)
            {
                if (type == mainView)
                {
                    if (specialParameters.forceTransition)
                    {
                        Debug.LogWarning("Closing the Main view due to ForceTransition parameter.");
                        mainView = null;
                    }
                    else
                    {
                        Debug.LogError("Closing the Main view is not allowed. Show another main instead.");
                        return;
                    }
                }
            }
            if (viewsInTransition.Contains(type))
            {
                if (specialParameters.forceTransition)
                {
                    AbortTransition(type);
                }
                else
                {
                    Debug.LogWarning("Trying to close a view (" + type + ") that is already in transition.");
                    return;
                }
            }

            // Same sequence as the animated close: hide events (which also close unshared
            // auxiliary screens), the hidden state, then hidden events, then the optional unload.
            if (specialParameters.skipOutro)
            {
                TriggerHideEvents(type);
                viewDictionary[type].ForceHide();
                TriggerHiddenEvents(type);

                if (specialParameters.keepViewLoaded)
                {
                    Debug.LogWarning("View has been closed but not been unloaded. Type: " + type);
                }
                else
                {
                    viewDictionary[type].Unload();                    
                }
                RemoveFromActiveViews(type);

                return;
            }
       
            outerTransitions.Add(type, StartCoroutine(CloseViewAsync(type, specialParameters)));
        }

        /// <summary>
        /// Unity runs a started coroutine synchronously up to its first yield, so the type is
        /// already in viewsInTransition when CloseView records this coroutine.
        /// </summary>
        private IEnumerator CloseViewAsync(EScreen type, CloseViewParameters specialParameters)
        {
            viewsInTransition.Add(type);

            TriggerHideEvents(type);
            yield return HandleInnerCoroutine(type, viewDictionary[type].Hide(specialParameters.outroAnimationState ?? DEFAULT_OUTRO_ANIMATION_STATE));
            TriggerHiddenEvents(type);

            if (specialParameters.keepViewLoaded)
            {
                Debug.LogWarning("View has been closed but not been unloaded. Type: " + type);
            }
            else
            {
                viewDictionary[type].Unload();                
            }

            viewsInTransition.Remove(type);
            outerTransitions.Remove(type);
            RemoveFromActiveViews(type);
        }

        /// <summary>
        /// Polls once per frame for the module's whole life. Escape is passed on only when no Modal
        /// layer child is active, no screen is in transition and some view is active; it goes to
        /// the active view whose root canvas has the highest sorting order.
        /// </summary>
        private IEnumerator DispatchAndroidBackButton()
        {
            while (true)
            {
                if (Input.GetKeyDown(KeyCode.Escape) && !HasScreenOnLayer(EViewLayer.Modal) && !IsTransitioning() && activeViews.Count > 0)
                {
                    activeViews
                        .OrderByDescending(x => x.Visual.GetComponent<Canvas>().sortingOrder)
                        .First()
                        .Back();
                }
                yield return null;
            }
        }
        #endregion

        #region GETTERS

        /// <summary>
        /// Throws for a layer missing from the dictionary; InitializeLayers adds every EViewLayer
        /// value.
        /// </summary>
        private Transform GetLayer(EViewLayer layer)
        {
            return layers[layer];
        }

        /// <summary>
        /// Searches each layer's hierarchy for a view of the type and returns the first layer
        /// holding one, or null. GetComponentsInChildren skips inactive objects by default, so a
        /// deactivated view is not found, while a view with only its canvas disabled is.
        /// </summary>
        public EViewLayer? GetViewLayer(EScreen type)
        {
            foreach (var pair in layers)
            {
                var layer = pair.Value;
                List<IScreenView> currentLayerViews = layer.GetComponentsInChildren<IScreenView>().ToList();
                for (int i = 0; i < currentLayerViews.Count; i++)
                {
                    if (currentLayerViews[i].ScreenType == type)
                    {
                        return pair.Key;
                    }
                }
            }

            return null;
        }

        public string GetAnalyticTag(EScreen type)
        {
            return config.ScreenConfigDictionary[type].analyticsScreenTag;
        }

        /// <summary>
        /// Casts the current instance, which is null until the first reveal; an incompatible T
        /// throws.
        /// </summary>
        public T GetView<T>(EScreen type)
        {
            return (T)(viewDictionary[type].Instance as object);
        }

        /// <summary>
        /// Non-null only for a loaded screen: the current view if one has been revealed, else the
        /// view built by Load and not yet revealed.
        /// </summary>
        private IScreenView GetViewInstance(EScreen screenType)
        {
            IScreenView viewInstance = null;
            if(viewDictionary[screenType].IsLoaded())
            {
                if (viewDictionary[screenType].Instance != null)
                {
                    viewInstance = viewDictionary[screenType].Instance;
                }
                else if (viewDictionary[screenType].IncomingInstance != null)
                {
                    viewInstance = viewDictionary[screenType].IncomingInstance;
                }
            }

            return viewInstance;
        }

        /// <summary>
        /// With activeScreensOnly, counts only children whose own active flag is set; views hidden
        /// by disabling their canvas are still active and still count.
        /// </summary>
        public bool HasScreenOnLayer(EViewLayer layer, bool activeScreensOnly = true)
        {
            Transform layerTransform;
            layers.TryGetValue(layer, out layerTransform);

            bool hasScreen = false;
            if (layerTransform != null)
            {
                if (activeScreensOnly)
                {
                    for (int i = 0; i < layerTransform.childCount; i++)
                    {
                        if (layerTransform.GetChild(i).gameObject.activeSelf)
                        {
                            hasScreen = true;
                            break;
                        }
                    }
                }
                else
                {
                    hasScreen = layerTransform.childCount > 0;
                }
            }

            return hasScreen;
        }

        /// <summary>
        /// Runs a ScreenInstance step as its own coroutine and records the handle under the type so
        /// AbortTransition can stop it; the caller waits on that handle.
        /// </summary>
        private IEnumerator HandleInnerCoroutine(EScreen type, IEnumerator iEnumerator)
        {
            Coroutine handle = StartCoroutine(iEnumerator);
            innerTransitions.Add(type, handle);
            yield return handle;
            innerTransitions.Remove(type);
        }

        #endregion

        #region HIDE_VIEW
        
        /// <summary>
        /// Hides a loaded, not hidden view but keeps it loaded and leaves mainView unchanged.
        /// Unlike CloseView, neither path fires hide or hidden events or closes auxiliary screens.
        /// With skipOutro an unloaded or already hidden view is ignored silently; without it the
        /// same case logs an error.
        /// </summary>
        public void HideView(EScreen type, HideViewParameters specialParameters)
        {
            if(viewsInTransition.Contains(type))
            {
                if(specialParameters.forceTransition)
                {
                    AbortTransition(type);
                } 
                else
                {
                    Debug.LogWarning("Trying to hide a view that is already in transition. Type : " + type);
                    return;
                }
            }
            if (specialParameters.skipOutro)
            {
                if (viewDictionary[type].IsLoaded() && !viewDictionary[type].IsHidden())
                {
                    viewDictionary[type].ForceHide();
                    RemoveFromActiveViews(type);
                }
            }
            else
            {
                if (viewDictionary[type].IsLoaded() && !viewDictionary[type].IsHidden())
                {
                    outerTransitions.Add(type, StartCoroutine(HideAsync(type, specialParameters)));
                }
                else
                {
                    Debug.LogError("Trying to hide unloaded view: " + type);
                }
            }
        }

        /// <summary>
        /// Plays the outro only, with no events and no unload, so RevealView can bring the view
        /// back later.
        /// </summary>
        private IEnumerator HideAsync(EScreen type, HideViewParameters specialParameters)
        {
            viewsInTransition.Add(type);

            // Execute 'Outro' animation
            yield return HandleInnerCoroutine(type, viewDictionary[type].Hide(specialParameters.outroAnimationState ?? DEFAULT_OUTRO_ANIMATION_STATE));

            RemoveFromActiveViews(type);

            outerTransitions.Remove(type);
            viewsInTransition.Remove(type);
        }

        #endregion

        #region TRANSITIONING

        public bool IsTransitioning()
        {
            return viewsInTransition.Count > 0;
        }

        public bool IsTransitioning(EScreen type)
        {
            return viewsInTransition.Contains(type);
        }

        #endregion

        #region SCREENS_LOGIC

        /// <summary>
        /// Builds a root object kept across scene loads, with one child per EViewLayer named after
        /// the enum value, which InitializeCanvasProperties parses back. Children follow enum
        /// order. The root gets no Canvas; each view brings its own.
        /// </summary>
        private void InitializeLayers(ref Dictionary<EViewLayer, Transform> layersDictionary)
        {
            GameObject parent = new GameObject("Canvas");
            UnityEngine.Object.DontDestroyOnLoad(parent);
            parent.layer = LayerMask.NameToLayer("UI");

            foreach (EViewLayer layer in Enum.GetValues(typeof(EViewLayer)))
            {
                GameObject layerObject = new GameObject(layer.ToString());
                var layerTransform = layerObject.AddComponent<RectTransform>();
                layerObject.SetParentAndAlign(parent);
                layersDictionary.Add(layer, layerTransform);
            }
        }

        public bool IsViewLoaded(EScreen type)
        {
            return viewDictionary[type].IsLoaded();
        }

        public bool IsViewRevealed(EScreen type)
        {
            return viewDictionary[type].IsRevealed();
        }

        /// <summary>
        /// Loads a screen into a layer without revealing it. A type in transition or already loaded
        /// is refused; preloadExistingView only changes the warning text.
        /// </summary>
        public void PreloadView(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, PreloadViewParameters specialParameters = new PreloadViewParameters())
        {
            Type controllerType = config.ScreenConfigDictionary[type].defaultControllerType.ScreenController;

            if (viewsInTransition.Contains(type))
            {
                Debug.LogWarning("Trying to preload a view that is already in transition. Type : " + type);
                return;
            }

            if (viewDictionary[type].IsLoaded())
            {
                if (specialParameters.preloadExistingView)
                {
                    Debug.LogWarning("You have preloaded an already loaded view. Type : " + type);
                    return;
                }
                Debug.LogWarning("Trying to load a loaded view: " + type);
                return;
            }

            outerTransitions.Add(type, StartCoroutine(PreloadViewAsync(type, controllerType, layer, controllerInfo, viewInfo, specialParameters)));
        }

        /// <summary>
        /// Load events fire after the type has left transition and outerTransitions, so a listener
        /// can reveal or show it at once.
        /// </summary>
        private IEnumerator PreloadViewAsync(EScreen type, Type controllerType, EViewLayer layer, IScreenControllerInfo controllerInfo, IScreenViewInfo viewInfo, PreloadViewParameters specialParameters)
        {
            viewsInTransition.Add(type);

            //Handle Loading
            yield return HandleInnerCoroutine(type, viewDictionary[type].Load(controllerType, controllerInfo, viewInfo, GetLayer(layer).gameObject, specialParameters.preloadExistingView, uiCamera));

            viewsInTransition.Remove(type);
            outerTransitions.Remove(type);
            TriggerLoadEvents(type);
        }

        private void RemoveFromActiveViews(EScreen type)
        {
            // Walks backwards so removing at i skips no element and every duplicate goes.
            for (int i = activeViews.Count - 1; i >= 0; i--)
            {
                if (activeViews[i].ScreenType == type)
                {
                    activeViews.RemoveAt(i);
                }
            }
        }
        
        /// <summary>
        /// Same as ShowView but returns a coroutine to wait on. It ends when the type's reveal
        /// event fires, which happens as the intro starts, not when it ends, or when the type
        /// leaves transition without a reveal.
        /// </summary>
        public Coroutine ShowViewAsync(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, ShowViewParameters specialParameters = new ShowViewParameters())
        {
            return StartCoroutine(ShowView_Internal(type, layer, controllerInfo, viewInfo, specialParameters));
        }

        private IEnumerator ShowView_Internal(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, ShowViewParameters specialParameters = new ShowViewParameters())
        {
            bool completed = false;
            UEventHandler<EScreen>.EventHandler viewRevealHandler = null;
            // The handler unsubscribes itself on the first reveal of this type; other screens'
            // reveals are ignored.
            viewRevealHandler  = (screenToReveal) => {
                if (screenToReveal != type) return;
                completed = true;
                OnViewReveal.RemoveListener(viewRevealHandler);
            };
            // Subscribed before ShowView because a loaded, unrevealed view can fire its reveal
            // event synchronously inside that call.
            OnViewReveal.AddListener(viewRevealHandler);

            ShowView(type, layer, controllerInfo, viewInfo, specialParameters);

            // A show that ShowView refused, or one aborted midway, leaves the type out of
            // transition without a reveal, which also ends the wait.
            while(!completed && IsTransitioning(type))
            {
                yield return null;
            }
            // Covers the exits where the handler never ran and so never unsubscribed itself.
            OnViewReveal.RemoveListener(viewRevealHandler);
        }
        
        /// <summary>
        /// Validates a show request and starts ShowViewAsync. Showing on Main while a main view
        /// exists replaces that view: a caller's typeToReplace is overridden, and showing the main
        /// view's own type without a target is refused. A revealed type is refused unless it is its
        /// own replace target, which reloads it. forceTransition aborts a running transition of the
        /// type or its target; without it the request is refused.
        /// </summary>
        public void ShowView(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, ShowViewParameters specialParameters = new ShowViewParameters())
        {
            Type controllerType = config.ScreenConfigDictionary[type].defaultControllerType.ScreenController;
            if (viewsInTransition.Contains(type) && !specialParameters.forceTransition)
            {
                Debug.LogWarning("Trying to show a view that is already in transition. Type : " + type);
                return;
            }

            // specialParameters is a struct passed by value, so setting typeToReplace here only
            // changes what is passed on to ShowViewAsync.
            if (layer == EViewLayer.Main && mainView != null)
            {
                if (specialParameters.typeToReplace == null && type != mainView)
                {
                    specialParameters.typeToReplace = mainView.Value;
                }
                else if (specialParameters.typeToReplace == null && type == mainView)
                {
                    Debug.LogWarning("Trying to show an already existing mainView. Type : " + type);
                    return;
                }
                else
                {
                    Debug.LogWarning("TypeToReplace has been overriden by the active mainview's type. Type :  " + type);
                    specialParameters.typeToReplace = mainView.Value;
                }
            }

            //If the view is still active (For example: we insert the same view with different layers) 
            //just abort the operation because the view is already shown. 
            if (IsViewRevealed(type))
            {
                if (type == specialParameters.typeToReplace)
                {
                    Debug.LogWarning("Replacing existing screen of : " + type);
                }
                else
                {
                    Debug.LogWarning("Trying to show an already existing screen. Type : " + type);
                    return;
                }
            }

            if (IsTransitioning(type))
            {
                if (specialParameters.forceTransition)
                {
                    AbortTransition(type);
                }
                else
                {
                    Debug.LogWarning("View of said type already in transition. Type : " + type);
                    return;
                }
            }
            
            if (specialParameters.typeToReplace != null && IsTransitioning(specialParameters.typeToReplace.Value))
            {
                if (specialParameters.forceTransition)
                {
                    AbortTransition(specialParameters.typeToReplace.Value);
                }
                else
                {
                    Debug.LogWarning("View to replace is already in transition. Type : " + specialParameters.typeToReplace);
                    return;
                }
            }

            outerTransitions.Add(type, StartCoroutine(ShowViewAsync(type, controllerType, layer, controllerInfo, viewInfo, specialParameters)));
        }

        /// <summary>
        /// Starts the asset fetch without entering viewsInTransition, so it blocks no other
        /// operation on the type.
        /// </summary>
        public void SoftLoad(EScreen type)
        {
            StartCoroutine(viewDictionary[type].SoftLoad());
        }

        public Vector2 ScreenToViewportPoint(Vector2 point)
        {
            return uiCamera.ScreenToViewportPoint(point);
        }
        
        /// <summary>
        /// Runs a show in order: load if needed, hide the replaced view, unload it, reveal the new
        /// one. The replaced type stays in transition for the whole show and is noted in
        /// replacedViews, so an abort releases it. A screen replacing itself is loaded again into
        /// the incoming slot while its old view stays up; the old one is then hidden here and
        /// destroyed by Reveal.
        /// </summary>
        private IEnumerator ShowViewAsync(EScreen type, Type controllerType, EViewLayer layer, IScreenControllerInfo controllerInfo, IScreenViewInfo viewInfo, ShowViewParameters specialParameters)
        {
            viewsInTransition.Add(type);
            ScreenInstance viewToShow = viewDictionary[type];

            // A screen replacing itself skips this, so its type is not listed twice.
            if (specialParameters.typeToReplace != null
                && type != specialParameters.typeToReplace
                )
            {
                viewsInTransition.Add(specialParameters.typeToReplace.Value);
                replacedViews[type] = specialParameters.typeToReplace.Value;
            }

            if (!viewToShow.IsLoaded()
                || type == specialParameters.typeToReplace)
            {
                //Handle Loading
                yield return HandleInnerCoroutine(type, viewToShow.Load(controllerType, controllerInfo, viewInfo, GetLayer(layer).gameObject, true, uiCamera));

                TriggerLoadEvents(type);
            }

            if (specialParameters.typeToReplace != null)
            {
                if (viewDictionary[(EScreen) specialParameters.typeToReplace].IsRevealed())
                {
                    TriggerHideEvents((EScreen)specialParameters.typeToReplace);

                    if (specialParameters.skipOutro) 
                    {
                        viewDictionary[(EScreen)specialParameters.typeToReplace].ForceHide();
                    }
                    else
                    {
                        // Runs under the shown type's handle, so aborting this show also stops the
                        // replaced view's outro.
                        yield return HandleInnerCoroutine(
                            type, 
                            viewDictionary[(EScreen)specialParameters.typeToReplace].Hide(specialParameters.outroAnimationState ?? DEFAULT_OUTRO_ANIMATION_STATE)
                        );
                    }

                    TriggerHiddenEvents((EScreen)specialParameters.typeToReplace);
                }
                else
                {
                    // A replaced view that is not revealed fires no hide events, but its unshared
                    // auxiliary screens are still closed without outro.
                    CloseAuxiliaryViewsFromScreen(specialParameters.typeToReplace.Value, skipOutro: true);
                }

                if (viewDictionary[(EScreen)specialParameters.typeToReplace].IsLoaded())
                {
                    //Trigger Unload unless it is the same view. This is important since we 
                    //want to reveal an already being closed down view, and not interfere with
                    //its logic
                    if (type != specialParameters.typeToReplace && !specialParameters.keepReplacedViewLoaded)
                    {
                        viewDictionary[(EScreen)specialParameters.typeToReplace].Unload();                        
                    }
                }

                RemoveFromActiveViews(specialParameters.typeToReplace.Value);
            }

            // The trigger runs once the new canvas is sorted and enabled, before the intro:
            // mainView switches here, reveal events fire, and every layer's root canvases are
            // re-sorted by offset plus sibling index.
            yield return HandleInnerCoroutine(type, viewToShow.Reveal(specialParameters.skipIntro, 
                specialParameters.skipOutro, 
                specialParameters.introAnimationState ?? DEFAULT_INTRO_ANIMATION_STATE, 
                specialParameters.outroAnimationState ?? DEFAULT_OUTRO_ANIMATION_STATE,
                onRevealTrigger: () => {
                    if (layer == EViewLayer.Main)
                    {
                        mainView = type;
                    }
                    TriggerRevealEvents(type);
                    UpdateCanvasSortingOrders();
            }));
            
            viewsInTransition.Remove(type);
            outerTransitions.Remove(type);

            if (specialParameters.typeToReplace != null
                && type != specialParameters.typeToReplace
                )
            {
                // Released only now, so the replaced type cannot be shown or closed again while
                // this show is running.
                viewsInTransition.Remove(specialParameters.typeToReplace.Value);
                replacedViews.Remove(type);
            }

            // Added only after the intro has finished; the revealed events fire last.
            activeViews.Add(viewToShow.Instance);

            TriggerRevealedEvents(type);            
        }

        /// <summary>
        /// Fires in order: the per-type handler, the view's and controller's OnHide, the global
        /// handler; then closes the screen's auxiliary screens that no other loaded screen shares.
        /// </summary>
        private void TriggerHideEvents(EScreen type)
        {
            if (onHideEvents[type] != null)
            {
                onHideEvents[type].Invoke();
            }
            viewDictionary[type].Instance?.OnHide();
            viewDictionary[type].InstanceController?.OnHide();
            if (OnViewHide != null)
            {
                OnViewHide.Invoke(type);
            }
            CloseAuxiliaryViewsFromScreen(type);
        }

        /// <summary>
        /// Same order as TriggerHideEvents, without the auxiliary close.
        /// </summary>
        private void TriggerHiddenEvents(EScreen type)
        {
            if (onHiddenEvents[type] != null)
            {
                onHiddenEvents[type].Invoke();
            }
            viewDictionary[type].Instance?.OnHidden();
            viewDictionary[type].InstanceController?.OnHidden();
            if (OnViewHidden != null)
            {
                OnViewHidden.Invoke(type);
            }
        }

        /// <summary>
        /// The global OnViewReveal fired here is what ShowView_Internal waits on.
        /// </summary>
        private void TriggerRevealEvents(EScreen type)
        {
            if (onRevealEvents[type] != null)
            {
                onRevealEvents[type].Invoke();
            }
            viewDictionary[type].Instance?.OnReveal();
            viewDictionary[type].InstanceController?.OnReveal();
            if (OnViewReveal != null)
            {
                OnViewReveal.Invoke(type);
            }
        }

        private void TriggerRevealedEvents(EScreen type)
        {
            if (onRevealedEvents[type] != null)
            {
                onRevealedEvents[type].Invoke();
            }
            viewDictionary[type].Instance?.OnRevealed();
            viewDictionary[type].InstanceController?.OnRevealed();
            if (OnViewRevealed != null)
            {
                OnViewRevealed.Invoke(type);
            }
        }

        /// <summary>
        /// Load fills only the incoming slot, so on a first load Instance is still null and only
        /// the controller gets OnLoaded; on a reload the previous view receives it.
        /// </summary>
        private void TriggerLoadEvents(EScreen type)
        {
            if (onLoadEvents[type] != null)
            {
                onLoadEvents[type].Invoke();
            }
            viewDictionary[type].Instance?.OnLoaded();
            viewDictionary[type].InstanceController?.OnLoaded();
            if (OnViewLoaded != null)
            {
                OnViewLoaded.Invoke(type);
            }
        }

        /// <summary>
        /// Reveals a registered screen of the given type. If the screen is already revealed, this method has no effect.
        /// </summary>
        /// <param name="type">Screen type to reveal.</param>
        public void RevealView(EScreen type, RevealViewParameters specialParameters)
        {
            if (viewDictionary[type].IsRevealed())
            {
                Debug.LogWarning("Trying to reveal a revealed view: " + type);
                return;
            }
            
            if (viewsInTransition.Contains(type))
            {
                if(specialParameters.forceTransition)
                {
                    AbortTransition(type);
                } else
                {
                    Debug.LogWarning("Trying to reveal a view that is already in transition. Type : " + type);
                    return;
                }
            }

            // Only a loaded, hidden view gets here, as left by PreloadView or HideView.
            if (viewDictionary[type].IsLoaded())
            {
                outerTransitions.Add(type, StartCoroutine(RevealViewAsync(type, specialParameters)));
            }
            else
            {
                Debug.LogError("Trying to reveal an unloaded view. Type : " + type);
            }
        }

        /// <summary>
        /// Unlike a show, this neither sets mainView nor re-sorts canvases, and the revealed events
        /// fire before the type leaves transition.
        /// </summary>
        private IEnumerator RevealViewAsync(EScreen type, RevealViewParameters specialParameters)
        {
            viewsInTransition.Add(type);

            yield return HandleInnerCoroutine(type, viewDictionary[type].Reveal(specialParameters.skipIntro, 
                specialParameters.skipOutro, 
                specialParameters.introAnimationState ?? DEFAULT_INTRO_ANIMATION_STATE, 
                specialParameters.outroAnimationState ?? DEFAULT_OUTRO_ANIMATION_STATE,
                onRevealTrigger: () => {
                    TriggerRevealEvents(type);
                }));

            TriggerRevealedEvents(type);
            outerTransitions.Remove(type);
            viewsInTransition.Remove(type);
            activeViews.Add(viewDictionary[type].Instance);
        }

        /// <summary>
        /// Re-sorts the root canvas of each layer child that has a CanvasSortOffset: order = offset
        /// + 1000 × layer value + sibling index. Example: offset 5, layer value 1, third child
        /// (index 2) gives 5 + 1000 + 2 = 1007. Nested canvases and children without the offset
        /// component keep their orders.
        /// </summary>
        public void UpdateCanvasSortingOrders()
        {
            foreach (var layer in layers)
            {
                var layerType = layer.Key;
                var layerParent = layer.Value;
                for(int i = 0; i < layerParent.childCount; i++)
                {
                    var viewCanvas = layerParent.GetChild(i).gameObject.GetComponent<Canvas>();
                    if (viewCanvas != null)
                    {
                        var viewSortOffset = viewCanvas.GetComponent<CanvasSortOffset>();
                        if (viewSortOffset != null)
                        {
                            viewCanvas.sortingOrder = viewSortOffset.offset + (LAYER_SORTING_OFFSET * (int)layerType) + i;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
