/*
 * On hitting the planet, spawns m_BombCount copies angled 45 to 89 degrees either side of the line
 * toward the origin, or of its own heading when m_InvertExplosion is set. This recurses through
 * m_StepCount generations, and the last generation spawns mini bombs instead.
 */
using UnityEngine;

public class FragMissile : Missile
{
    #region Variables

    [Header("Fragmentation")]
    public GameObject m_FragBomb;
    public GameObject m_MiniBomb;
    public int m_StepCount;
    public int m_BombCount = 5;

    public bool m_InvertExplosion;

    private float m_Time;

    #endregion
 
    #region Methods

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        Quaternion baseRot = Quaternion.LookRotation(-transform.position, transform.up);

        // Hits within one second of the last spawn are ignored.
        if(Time.time - m_Time< 1)
        {
            return;
        }

        for (int i = 0; i < m_BombCount; i++)
        {
            // The integer overload of Random.Range excludes the top value, so angles run from 45
            // to 89.
            float a = Random.Range(45, 90);
            a *= Random.value > .5f ? -1 : 1;
            if(m_StepCount > 0)
            {
                GameObject obj = Instantiate(m_FragBomb, transform.position, Quaternion.Euler(0, 0, m_InvertExplosion ? transform.rotation.eulerAngles.z + a : baseRot.eulerAngles.z + a));
                FragMissile missile = obj.GetComponent<FragMissile>();
                // Each generation counts down by one. For example, a step count of 2 with 5 bombs
                // yields 5 frag missiles, then 25, then 125 mini bombs.
                missile.m_StepCount = m_StepCount - 1;
                MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(obj);
            }
            else
            {
                GameObject obj = Instantiate(m_MiniBomb, transform.position, Quaternion.Euler(0, 0, m_InvertExplosion ? transform.rotation.eulerAngles.z + a : baseRot.eulerAngles.z + a));
                MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(obj);
            }
        }
        m_Time = Time.time;
        base.OnHitPlanet(_Position, _Hardness);
    }

    #endregion
}
