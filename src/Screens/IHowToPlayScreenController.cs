using Core.Interface;

namespace Screens {
    /// <summary>
    /// Controller of the tutorial screen.
    /// </summary>
    public interface IHowToPlayScreenController : IScreenController {
    }
}
