/*
 * Serializable list of id-to-scene-path entries, edited in the inspector. It is enumerable so
 * SceneModule can turn it into a dictionary, which throws if an id appears twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Scene
{
    [Serializable]
    public class SceneDatabase : IEnumerable<SceneDatabaseEntry>
    {
        [SerializeField]
        private List<SceneDatabaseEntry> entries = new List<SceneDatabaseEntry>();

        public IEnumerator<SceneDatabaseEntry> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both walk the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    [Serializable]
    public class SceneDatabaseEntry
    {
        public SceneId Id => id;
        public ScenePath Scene => scene;
        
        [SerializeField]
        private SceneId id;
        [SerializeField]
        private ScenePath scene;
    }
}
