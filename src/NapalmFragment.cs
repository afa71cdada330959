/*
 * After hitting the planet, the fragment jitters each frame around m_PosBuffer while a coroutine
 * digs a chain of shrinking holes along its path. Each step scales size, hole radius and speed by
 * the share of holes left. It then waits for the fragment to travel a set distance past the last
 * hole and moves the next hole there. When the count runs out, the object is destroyed.
 */
using System.Collections;

using UnityEngine;

public class NapalmFragment : Missile
{
    private const float c_ChaosOffset = 0.1f;

    [SerializeField]
    public int m_HoleCount = 10;

    private bool m_IsChaosRunning = false;

    private Vector2 m_ChaosPosBuffer;
    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_IsChaosRunning = true;
        m_ChaosPosBuffer = Vector2.zero;

        // Captures the speed at impact so every step scales from it rather than from an already
        // reduced value.
        m_BaseSpeedModifier = m_SpeedModifier;

        StartCoroutine(NibbleCoroutine());
    }

    protected override void Update()
    {
        base.Update();

        if (! m_IsChaosRunning)
        {
            return;
        }

        m_ChaosPosBuffer.Set(
            Random.Range(-c_ChaosOffset, c_ChaosOffset), 
            Random.Range(-c_ChaosOffset, c_ChaosOffset));

        // The position is set to m_PosBuffer plus up to 0.1 on each axis, not added to, so the
        // jitter never builds up.
        m_Transform.position = m_PosBuffer + m_ChaosPosBuffer;
    }

    private float m_BaseSpeedModifier;

    private IEnumerator NibbleCoroutine()
    {
        Vector2 explPos = m_Transform.position;

        Vector3 scale = m_Transform.localScale;
        int holeCount = m_HoleCount;

        float hardness = 0f;
        float radiusExpl = m_RadiusExplosion;
        float percent = 1f;
        while (holeCount > 0)
        {
            holeCount--;
            // With m_HoleCount 10 the first step uses 0.9 and the last uses 0, so the final hole
            // has zero radius; a count of 0 skips the loop and destroys the object at once.
            percent = holeCount / (float)m_HoleCount;
            m_Transform.localScale = scale * percent;

            radiusExpl = m_RadiusExplosion * percent;
            m_SpeedModifier = m_BaseSpeedModifier * percent;

            // The map hole and the step distance both use the shrunken radius.
            m_MapManager.RegisterExplosion(explPos, radiusExpl);
            hardness = m_MapManager.m_Planet.GetExplosionLayer(explPos);

            float explScale = radiusExpl / GetMultiplier(hardness) 
                * MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier() * 0.5f;

            float distToExpl = explScale * 0.5f;

            float dist = 0f;
            Vector2 direction = Vector2.zero;
            while (dist < distToExpl)
            {
                yield return null;
                Vector2 diff = m_Transform.position - (Vector3)explPos;
                direction = diff.normalized;
                dist = diff.magnitude;

            }

            explPos += direction * distToExpl;
        }

        Destroy(gameObject);
    }
}
