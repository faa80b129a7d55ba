using UnityEngine;

namespace VisualEvents
{
    /// <summary>
    /// A visual effect prefab and the world point where a TriggerVisualEvent spawns it.
    /// </summary>
    [CreateAssetMenu(fileName = "VisualEvent")]
    public class VisualEvent : ScriptableObject
    {
        [SerializeField] private GameObject prefab;
        [SerializeField] private Vector3 spawnPoint;

        public GameObject Prefab => prefab;
        public Vector3 SpawnPoint => spawnPoint;
    }
}
