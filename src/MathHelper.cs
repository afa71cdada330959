using UnityEngine;

/// <summary>
/// Small 2D helpers around the planet centre (the origin).
/// </summary>
public static class MathHelper
{
    public static Vector3 GetRandomPositionOnRadius(Vector3 _Center, float _Radius)
    {
        float angle = Random.Range(0f, 2f * Mathf.PI);
        return _Center + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * _Radius;
    }

    public static float GetRelativeSizeMultiplier()
    {
        return MonoSingleton<MapManager>.Instance.m_RelativeSizeMultiplier;
    }

    /// <summary>
    /// A rotation about z whose up points from _Position to the origin.
    /// </summary>
    public static Quaternion Look2DCenter(Vector3 _Position)
    {
        return Quaternion.Euler(0, 0, Vector3.SignedAngle(Vector3.up, new Vector3(-_Position.x, -_Position.y, 0f), Vector3.forward));
    }

    public static bool AreCircleIntersecting(Vector3 _Center1, float _Radius1, Vector3 _Center2, float _Radius2)
    {
        return ((Vector2)_Center1 - (Vector2)_Center2).sqrMagnitude < (_Radius1 + _Radius2) * (_Radius1 + _Radius2);
    }
}
