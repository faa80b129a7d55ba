/*
 * Serializable option for preloading a view, whose one flag is false both through the constructor
 * default and through default().
 */
namespace Modules.UI
{
    [System.Serializable]
    public struct PreloadViewParameters
    {
        public bool preloadExistingView;

        public PreloadViewParameters(bool preloadExistingView = false)
        {
            this.preloadExistingView = preloadExistingView;
        }
    }
}
