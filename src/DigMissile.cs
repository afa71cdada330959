/*
 * On hitting the planet, collisions stop and a coroutine stamps explosions along the missile's
 * path each frame, one radius apart, until the dig length is used up, then explodes.
 */
using System.Collections;
using UnityEngine;

public class DigMissile : Missile {
    public int m_HoleCount = 10;

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness) {
        m_CheckCollisions = false;
        StartCoroutine(DigCoroutine());
    }

    private IEnumerator DigCoroutine() {
        Vector3 explPos = m_Transform.position;

        float hardness = m_MapManager.m_Planet.GetExplosionLayer(explPos);
        // The radius is divided by the hardness multiplier, multiplied by the power multiplier,
        // then halved.
        m_RadiusExplosion = m_RadiusExplosion /
                            GetMultiplier(hardness) *
                            IncrementalManager.Instance.GetPowerMultiplier() *
                            0.5f;

        // The dig length is the radius times m_HoleCount; radius 2 with 10 holes gives 20.
        float distance = m_RadiusExplosion * m_HoleCount;
        float holeDistance = m_RadiusExplosion;
        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);

        bool done = false;

        do {
            yield return null;

            Vector3 diff = m_Transform.position - explPos;
            Vector3 dir = diff.normalized;
            float frameDistance = diff.magnitude;

            if(frameDistance > distance) {
                done = true;
                frameDistance = distance;
            }

            distance -= frameDistance;

            // Holes step one radius at a time and may overshoot; moving 5 with radius 2 stamps
            // three holes.
            while(frameDistance > 0) {
                frameDistance -= holeDistance;
                explPos = explPos + dir * holeDistance;

                m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
            }
        } while(!done);

        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
        Explode(explPos, hardness, false);
    }
}
