using Core.DataTypes.Id;
using Core.Interface;

namespace Modules.Inputs
{
    /// <summary>
    /// Reads the player's inputs from the active input controller.
    /// </summary>
    public interface IInputModule : IBaseModule
    {
        Inputs Current { get; }

        void ChangeInput(InputId inputId);
        void SetEnable(bool enabled);
    }

    /// <summary>
    /// Returns the inputs to apply this frame.
    /// </summary>
    public delegate Inputs InputDelegate();
}
