/*
 * Computes missile headings for the two curve types around the world origin. LINEAR rotation
 * depends only on the missile's position, while CURVE blends the current heading toward the origin
 * each frame. SetBaseRotation gives the starting heading and GetRotation the per-frame one.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MissileHelper
{
    public static List<ECurveType> curveTypes = new List<ECurveType> {
        ECurveType.LINEAR,
        ECurveType.CURVE
    };

    public static Quaternion GetRotation(ECurveType _CurveType, Transform _MissileTransform, float _SmoothCurve)
    {
        switch (_CurveType)
        {
            case ECurveType.LINEAR:
                return GetRotationLinear(_MissileTransform);
            case ECurveType.CURVE:
                return GetRotationCurve(_MissileTransform, _SmoothCurve);
            default:
                break;
        }

        // Any curve type other than LINEAR or CURVE, such as an unreplaced RANDOM, gets the
        // identity rotation.
        return Quaternion.identity;
    }

    public static void SetBaseRotation(ECurveType _CurveType, Transform _MissileTransform)
    {
        switch (_CurveType)
        {
            case ECurveType.LINEAR:
                SetBaseRotationLinear(_MissileTransform);
                break;
            case ECurveType.CURVE:
                SetBaseRotationCurve(_MissileTransform);
                break;
        }
    }

    public static Quaternion GetRotationLinear(Transform _MissileTransform)
    {
        Quaternion rot = Quaternion.LookRotation((_MissileTransform.position - Vector3.zero).normalized, Vector3.forward);
        rot.x = 0.0f;
        rot.y = 0.0f;
        return rot;
    }

    public static void SetBaseRotationLinear(Transform _MissileTransform)
    {
        _MissileTransform.rotation = GetRotationLinear(_MissileTransform);
    }

    public static Quaternion GetRotationCurve(Transform _MissileTransform, float _SmoothCurve)
    {
        Vector3 from = _MissileTransform.transform.up;
        Vector3 to = -_MissileTransform.position.normalized;
        // Vector3.Lerp clamps its factor to 1. At 60 frames per second, with deltaTime about
        // 0.0167, a _SmoothCurve of 60 or more points the missile straight at the origin, while a
        // value of 1 moves it about 1.7% of the way.
        Vector3 direction = Vector3.Lerp(from, to, Time.deltaTime * _SmoothCurve);
        return Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, direction, Vector3.forward));
    }

    public static void SetBaseRotationCurve(Transform _MissileTransform)
    {
        Vector3 from = _MissileTransform.transform.up;
        Vector3 to = -_MissileTransform.position.normalized;
        // Random.Range with integers excludes the maximum, so the start is offset 15 to 29 degrees
        // to either side of the direction to the origin.
        _MissileTransform.rotation = Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, to, Vector3.forward) +
        (Random.Range(15, 30) * (Random.value > 0.5f ? 1 : -1)));
    }
}
