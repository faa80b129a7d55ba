// Stand-in for Unity's engine (UnityEngine): Renderer and MeshRenderer, placeholders that keep their state and draw nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;

        // The mesh's box in the object's own space (the art is blank, so the data states it); default a unit cube.
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        private Material instanceMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set { m_SharedMaterial = value; instanceMaterial = null; }
        }

        // World-space axis-aligned box around localBounds placed by the transform.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 scale = Vector3.one;
                for (Transform p = t; p != null; p = p.parent) scale = Vector3.Scale(scale, p.localScale);
                Quaternion rot = t.rotation;
                Vector3 center = t.position + rot * Vector3.Scale(localBounds.center, scale);
                Vector3 e = Vector3.Scale(localBounds.extents, scale);
                Vector3 ax = rot * new Vector3(e.x, 0f, 0f);
                Vector3 ay = rot * new Vector3(0f, e.y, 0f);
                Vector3 az = rot * new Vector3(0f, 0f, e.z);
                var extents = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(center, extents * 2f);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
