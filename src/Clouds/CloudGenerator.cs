/*
 * Streams rows of cloud clusters ahead of a moving point along z and recycles the clusters the
 * point has passed. Awake disables the component and builds four rows, the first at z = 0. Init
 * then supplies the position function. Update reads that position, so Init must run before
 * anything enables the component. Each frame adds at most one row, and RemoveClouds moves passed
 * clusters into the pool. InstantiateCluster takes clusters from the pool before it asks
 * clusterFactory for new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.Map.Clouds
{
    public class CloudGenerator : MonoBehaviour
    {
        [SerializeField] private GameObject[] prefabs;
        
        [SerializeField] private float density;
        [SerializeField] private float minVisibilityDistance;
        [SerializeField] private Bounds clusterSize;
        [SerializeField] private int clusterInRow;
        [SerializeField] private CloudScale cloudScale;
        [SerializeField] private float yLevel;

        /// <summary>
        /// Holds clusters that have fallen behind the current position; they stay in the scene and
        /// are reused for later rows.
        /// </summary>
        private List<GameObject> pool;
        private List<GameObject> activeClouds;
        /// <summary>
        /// This is null until Init is called, and Update and RemoveClouds call it without a check.
        /// </summary>
        private Func<Vector3> CurrentPosition { get; set; }
        private Func<GameObject> clusterFactory;
        private Func<float, float> spawnCluster;
        /// <summary>
        /// The z of the most recently spawned row; Update compares it with the current position to
        /// decide when to spawn the next row.
        /// </summary>
        private float lastSpawnedDistance;
        
        private void Awake()
        {
            enabled = false;
            activeClouds = new List<GameObject>();
            
            clusterFactory = () => CreateCloudCluster(cloudScale, transform, clusterSize);
            spawnCluster =  (lastPos) => SpawnClusterRow(lastPos, clusterInRow, clusterSize, yLevel);
            pool = new List<GameObject>();
            
            
            // Starting one cluster depth back puts the first row at z = 0. With size.z = 100, the
            // four rows land at 0, 100, 200 and 300, and lastSpawnedDistance ends at 300.
            lastSpawnedDistance = -clusterSize.size.z;
            for (var i = 0; i < 4; i++)
            {
                lastSpawnedDistance = spawnCluster(lastSpawnedDistance);
            }
        }

        public void Init(Func<Vector3> currentPosition)
        {
            CurrentPosition = currentPosition;
        }

        private void Update()
        {
            // Adds one row when the row limit is within minVisibilityDistance of the current z.
            // For example, with z = 250, a distance of 100 and a last row at 300, 350 > 300 spawns
            // a row at 400. Larger jumps catch up one row per frame.
            if (CurrentPosition().z + minVisibilityDistance > lastSpawnedDistance)
            {
                lastSpawnedDistance = spawnCluster(lastSpawnedDistance);
            }

            RemoveClouds();
        }
        
        
        private float SpawnClusterRow(float lastRowPosition, int rowClusterCount, Bounds clusterSize, float yLevel)
        {
            var z = lastRowPosition + clusterSize.size.z;

            var xSpace = clusterSize.size.x;
            // Centres the row on x = 0. With 3 clusters and a spacing of 10, xStart is -10, so the
            // clusters sit at -10, 0 and 10.
            var xStart = -((rowClusterCount - 1) * xSpace * 0.5f);
            for (int i = 0; i < rowClusterCount; i++)
            {
                var x = xStart + xSpace * i;
                var clusterPos = new Vector3(x, yLevel, z);
                InstantiateCluster(clusterPos);
            }

            return z;
        }

        private void InstantiateCluster(Vector3 pos)
        {
            GameObject cloudsCluster;
            if (pool.Count > 0)
            {
                // Reuses the oldest pooled cluster first; only its position changes, and its
                // clouds keep their earlier random layout.
                cloudsCluster = pool[0];
                pool.RemoveAt(0);
            }
            else
            {
                cloudsCluster = clusterFactory();
            }
            
            cloudsCluster.transform.position = pos;
            activeClouds.Add(cloudsCluster);
        }

        private GameObject CreateCloudCluster(CloudScale scale, Transform clusterParent, Bounds bounds)
        {
            var clusterObj = new GameObject("CloudCluster");
            clusterObj.transform.SetParent(clusterParent);

            // The cloud count is density squared, and a fractional result rounds up through the
            // loop test. For example, density 2.5 gives 6.25, so i runs from 0 to 6 and makes 7
            // clouds.
            var spawnCount = density * density;
            var objectsToBatch = new List<GameObject>();
            for (var i = 0; i < spawnCount; i++)
            {
                // The bounds are used as positions relative to the cluster's parent space at
                // creation time, before the cluster is moved into its row.
                var pos = RandomPointInBounds(bounds);
                var cloudObj = Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)], pos, Quaternion.Euler(Vector3.zero), clusterObj.transform);
                cloudObj.transform.localScale *= scale.Random;
                objectsToBatch.Add(cloudObj);
            }
            // clusterObj is the static batching root, and it is also the object that
            // InstantiateCluster later repositions.
            StaticBatchingUtility.Combine(objectsToBatch.ToArray(), clusterObj);
            return clusterObj;
        }

        private Vector3 RandomPointInBounds(Bounds bounds)
        {
            return new Vector3(
                UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
                UnityEngine.Random.Range(bounds.min.y, bounds.max.y),
                UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
            );
        }
        
        private void RemoveClouds()
        {
            var currentPos = CurrentPosition().z;
            // The loop runs backwards so that removing the current element does not shift the
            // entries still to be visited.
            for (var i = activeClouds.Count - 1; i >= 0; i--)
            {
                var cluster = activeClouds[i];
                // A cluster is recycled as soon as the current z passes its centre, not when its
                // far edge does.
                if (cluster.transform.position.z < currentPos)
                {
                    activeClouds.Remove(cluster);
                    pool.Add(cluster);
                }
            }
        }
    }

    /// <summary>
    /// Produces a random uniform scale multiplier between min and max. With both defaults at 1, the
    /// prefab scale stays unchanged.
    /// </summary>
    [Serializable]
    public class CloudScale
    {
        [SerializeField] private float min = 1;
        [SerializeField] private float max = 1;

        public float Random => UnityEngine.Random.Range(min, max);
    }
}
