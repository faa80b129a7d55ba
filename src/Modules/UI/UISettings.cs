using UnityEngine;

namespace Modules.UI
{
    [ExecuteInEditMode]
    [System.Serializable]
    public class UISettings : ScriptableObject
    {
        [SerializeField]
        private string defaultScreenBundlePath = "torrotor/ui/";
        [SerializeField]
        private string screensPrefabPath = "Assets/Prefabs/Screens";
        [SerializeField]
        private string screensScriptPath = "Assets/Scripts/Screens";

        [SerializeField]
        [Range(0, 1)]
        private float defaultCanvasScaleFactor;
        [SerializeField]
        private Vector2 defaultCanvasReferenceResolution = new(1080, 1920);

        [SerializeField]
        private TextAsset iScreenControllerTemplate;
        [SerializeField]
        private TextAsset iScreenViewTemplate;
        [SerializeField]
        private TextAsset screenControllerInfoTemplate;
        [SerializeField]
        private TextAsset screenViewInfoTemplate;

        [SerializeField]
        private TextAsset screenControllerTemplate;
        [SerializeField]
        private TextAsset screenViewTemplate;

        [SerializeField]
        private TextAsset screenEnumTemplate;

        private static UISettings instance;
        public static UISettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load("UISettings") as UISettings;
                }
                return instance;
            }
        }

        public static void ConditionalDebug(string text)
        {
#if SHOW_DEBUG_MESSAGES
            Debug.Log(text);
#endif
        }

        //We only expose the getters to this settings
        public float DefaultCanvasScaleFactor => defaultCanvasScaleFactor;
        public string DefaultScreenBundlePath => defaultScreenBundlePath;
        public string ScreensPrefabPath => screensPrefabPath;
        public string ScreensScriptPath => screensScriptPath;

        public TextAsset IScreenControllerTemplate => iScreenControllerTemplate;
        public TextAsset IScreenViewTemplate => iScreenViewTemplate;
        public TextAsset ScreenControllerInfoTemplate => screenControllerInfoTemplate;
        public TextAsset ScreenViewInfoTemplate => screenViewInfoTemplate;

        public TextAsset ScreenControllerTemplate => screenControllerTemplate;
        public TextAsset ScreenViewTemplate => screenViewTemplate;

        public TextAsset ScreenEnumTemplate => screenEnumTemplate;

        public Vector2 DefaultCanvasReferenceResolution => defaultCanvasReferenceResolution;
    }

}
