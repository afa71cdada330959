using UnityEngine;

/// <summary>
/// A planet element that reacts to missiles passing near it or touching it.
/// </summary>
public interface IDefender
{
    void CheckPosition(Vector3 _Position, Missile _Missile);
    void OnTouched();
    bool IsActive();
}

/// <summary>
/// Anything a blast can reach.
/// </summary>
public interface IExplosive
{
    void CheckExplosion(Vector3 _Center, float _Radius);
}
