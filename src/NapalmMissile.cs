/*
 * On impact, spawns m_FragmentCount fragments at the missile's position with random Z rotations
 * and adds each to the map manager's list before the base impact handling runs.
 */
using UnityEngine;

public class NapalmMissile : Missile
{
    [SerializeField]
    public GameObject m_NapalmFragment;

    [SerializeField]
    public int m_FragmentCount = 10;

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        var backRot = Quaternion.Inverse(transform.rotation);
        for (int i = 0; i < m_FragmentCount; i++)
        {
            // The int overload excludes the upper bound, so angles are whole degrees from -180 to
            // 179.
            float randomRot = Random.Range(-180, 180);
            GameObject missile = Instantiate(m_NapalmFragment, 
                transform.position, Quaternion.Euler(0, 0, backRot.z + randomRot));
            MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(missile);
        }

        base.OnHitPlanet(_Position, _Hardness);
    }
}
