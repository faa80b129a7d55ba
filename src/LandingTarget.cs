/*
 * Finds which landing zone holds a point after setting the point's height to zero. It returns that
 * zone's type or points, or None and 0 when no zone matches. The first matching zone in array
 * order wins.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class LandingTarget : MonoBehaviour {
    [SerializeField] private LandingZone[] zones;

    public ELandingType GetLandingType(Vector3 point) {
        point = new Vector3(point.x, 0, point.z);

        var landingZone = GetLandingZone(point);
        if (!landingZone)
            return ELandingType.None;

        return landingZone.LandingType;
    }

    public float GetLandingBonus(Vector3 point) {
        point = new Vector3(point.x, 0, point.z);

        var landingZone = GetLandingZone(point);
        if (!landingZone)
            return 0f;

        return landingZone.Points;
    }

    private LandingZone GetLandingZone(Vector3 point) {
        return zones.FirstOrDefault(zone => zone.Contains(point));
    }
}
