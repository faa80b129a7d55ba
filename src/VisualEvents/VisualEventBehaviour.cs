using Modules.GameLoop;
using UnityEngine;

namespace VisualEvents
{
    /// <summary>
    /// Sits on a visual event prefab; the spawning event hands it the game status of the run.
    /// </summary>
    public class VisualEventBehaviour : MonoBehaviour
    {
        public IGameStatus GameStatus { get; set; }
    }
}
