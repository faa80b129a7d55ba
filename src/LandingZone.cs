/*
 * A zone with points and a landing type that tests containment against its MeshRenderer's
 * world-space bounding box, fetched in Awake.
 */
using DG.Tweening;
using Modules.Aircraft;
using UnityEngine;

public class LandingZone : MonoBehaviour {
    [SerializeField] private float points;
    [SerializeField] private ELandingType landingType;

    private MeshRenderer mesh;

    public float Points => points;

    public ELandingType LandingType => landingType;

    private void Awake() {
        mesh = GetComponent<MeshRenderer>();
    }

    public bool Contains(Vector3 point) {
        return mesh.bounds.Contains(point);
    }
}
