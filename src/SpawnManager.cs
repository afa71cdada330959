/*
 * Instantiates weapon prefabs. DropBomb picks a random point on the circle of radius
 * Camera.main.orthographicSize around the origin, turns it toward the origin unless told not to,
 * and passes it to GenerateBomb, which scales the instance and records it in MapManager's list.
 */
using UnityEngine;

/// <summary>
/// Spawns weapons on the spawn circle (the camera's orthographic size around the origin).
/// </summary>
public class SpawnManager : MonoSingleton<SpawnManager>
{
    public GameObject DropBomb(GameObject _Prefab, bool _LookCenter = true)
    {
        Vector3 position = MathHelper.GetRandomPositionOnRadius(Vector3.zero, Camera.main.orthographicSize);
        return GenerateBomb(_Prefab, _LookCenter ? MathHelper.Look2DCenter(position) : Quaternion.identity, position);
    }

    public GameObject GenerateBomb(GameObject _Prefab, Quaternion _Rotation, Vector3 _Position, bool _Register = true, float _Scale = 1f)
    {
        GameObject bomb = Instantiate(_Prefab, _Position, _Rotation);
        // _Scale multiplies the prefab's own scale, so the default 1 leaves it unchanged.
        bomb.transform.localScale *= _Scale;
        if (_Register)
        {
            MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(bomb);
        }
        return bomb;
    }
}
