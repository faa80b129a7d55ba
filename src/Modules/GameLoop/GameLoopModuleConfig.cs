/*
 * Holds the asset paths of the sequences that the game loop module loads at start-up.
 */
using UnityEngine;
using Torrotor.Unity.AssetBundle;

namespace Modules.GameLoop
{
  [CreateAssetMenu(fileName = "GameLoopConfig")]
  public class GameLoopModuleConfig : ScriptableObject
  {
    [SerializeField] private AssetPath[] sequences;

    public AssetPath[] Sequences => sequences;
  }
}
