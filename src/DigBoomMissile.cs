/*
 * Turns a missile that hits the planet into a digger: it keeps tracking the missile as it moves on
 * and carves a line of overlapping holes behind it. It then drops a batch of mini bombs, blows one
 * wide crater at the last hole and finishes through the base Explode. The coroutine shares the
 * missile's transform, radius and map manager with Missile.
 */
using System.Collections;
using UnityEngine;

public class DigBoomMissile : Missile
{
    #region Variables

    [Header("DigBoom")]
    public GameObject m_MiniBomb;
    public int m_HoleCount = 10;
    public int m_MiniBombCount = 10;

    #endregion
 
    #region Methods

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_CheckCollisions = false;
        StartCoroutine(DigCoroutine());
    }

    private IEnumerator DigCoroutine()
    {
        Vector3 explPos = m_Transform.position;
        float hardness = m_MapManager.m_Planet.GetExplosionLayer(explPos);
        // The radius is scaled once here and is reused both as the hole size and as the spacing
        // between holes.
        m_RadiusExplosion = m_RadiusExplosion / GetMultiplier(hardness) * MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier() * .5f;
        // The total dig length is m_HoleCount radii; for example, a radius of 0.5 with 10 holes
        // gives 5 units.
        float distance = m_RadiusExplosion * m_HoleCount;
        float holeDistance = m_RadiusExplosion;

        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
        bool done = false;
        do
        {
            yield return null;
            Vector3 diff = m_Transform.position - explPos;
            Vector3 dir = diff.normalized;
            float frameDistance = diff.magnitude;
            if (frameDistance > distance)
            {
                done = true;
                frameDistance = distance;
            }
            distance -= frameDistance;
            // Holes are at most one radius apart and the last one stops at the frame's travel.
            while (frameDistance > 0)
            {
                explPos += Mathf.Min(frameDistance, holeDistance) * dir;
                frameDistance -= holeDistance;
                m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
            }
        }
        while (!done);

        for (int i = 0; i < m_MiniBombCount; i++)
        {
            GameObject obj = Instantiate(m_MiniBomb, m_Transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(obj);
        }

        // The final crater is three times the hole radius and is centred on the last hole rather
        // than on the missile.
        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion * 3);
        Explode(explPos, hardness, _WithExplosion: false);
    }

    #endregion
}
