using Modules.GameLoop;

namespace Modules.Map
{
    /// <summary>
    /// A loaded map scene's root, switched on and off by the sequences.
    /// </summary>
    public interface IMapInstance
    {
        void Init(IGameStatus gameStatus);
        void Activate();
        void Deactivate();
    }
}
