using System.Collections;
using Modules.GameLoop;
using UnityEngine;

namespace Visibility
{
    /// <summary>
    /// Per-run visibility state: Init keeps the game status, Dispose destroys this instance.
    /// </summary>
    [CreateAssetMenu(fileName = "VisibilitySystem")]
    public class VisibilitySystem : ScriptableObject
    {
        private IGameStatus GameStatus { get; set; }

        public IEnumerator Init(IGameStatus status)
        {
            GameStatus = status;
            yield break;
        }

        public void Dispose()
        {
            Destroy(this);
        }
    }
}
