using Core.Interface;

namespace Screens {
    /// <summary>
    /// Controller of the flight HUD screen.
    /// </summary>
    public interface IFlyingHudScreenController : IScreenController {
    }
}
