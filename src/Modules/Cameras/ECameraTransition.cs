namespace Modules.Cameras
{
    /// <summary>
    /// Camera moves; each name is the Animator trigger of the active camera controller.
    /// </summary>
    public enum ECameraTransition
    {
        ResultScreenPan,
    }
}
