/*
 * After hitting the planet, the missile stops checking collisions and auto-rotating and tunnels,
 * carving holes behind it each frame. It steers gradually toward the world origin and turns 30 to
 * 60 degrees, alternating sides, every tenth of its dig length. At the end it places a final hole
 * and calls Explode without a blast.
 */
using System.Collections;

using UnityEngine;

public class ZigZagMissile : Missile
{
    private enum EDirection : int
    {
        LEFT = 0,
        RIGHT = 1
    }

    [SerializeField]
    public int m_HoleCount = 5;

    private EDirection m_DirectionInternal = EDirection.LEFT;
    private Vector3 m_BufferVector;

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_CheckCollisions = false;
        m_CanRotate = false;

        StartCoroutine(DigCoroutine());
    }

    private IEnumerator DigCoroutine()
    {
        Vector3 explPos = m_Transform.position;

        float hardness = m_MapManager.m_Planet.GetExplosionLayer(explPos);

        // The scaled radius is written back to the field and doubles as hole spacing; the dig
        // length is that radius times m_HoleCount.
        m_RadiusExplosion = m_RadiusExplosion / GetMultiplier(hardness) * MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier() * 0.5f;

        float distance = m_RadiusExplosion * m_HoleCount;
        float holeDistance = m_RadiusExplosion;

        // With radius 0.5 and m_HoleCount 5 the length is 2.5, so a turn comes after each 0.25
        // travelled.
        float dirChangeDistance = distance / 10;
        float dirChangeRef = distance;

        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);

        bool done = false;

        do
        {
            yield return null;

            // explPos is advanced to the missile's position at the end of each frame, so this
            // measures only the latest frame's movement.
            var diff = m_Transform.position - explPos;
            Vector3 dir = diff.normalized;
            float frameDistance = diff.magnitude;

            // Caps the last frame at what remains: with 0.1 left and 0.3 moved, only 0.1 is dug
            // and the loop ends.
            if (frameDistance > distance)
            {
                done = true;
                frameDistance = distance;
            }

            Vector3 localForward = m_Transform.up;
            Vector3 centerDiff = -m_Transform.position;

            // Blends the nose a little toward the world origin each frame, about 3% at 60 frames
            // per second.
            Vector3 nextDirection = Vector3.Lerp(localForward, centerDiff, Time.deltaTime * 2f);

            m_Transform.rotation = Quaternion.Euler(0,0, Vector3.SignedAngle(Vector3.up, nextDirection, Vector3.forward));
            
            distance -= frameDistance;

            if (dirChangeRef - distance > dirChangeDistance)
            {
                dirChangeRef = distance;
                
                if (m_DirectionInternal == EDirection.LEFT)
                {
                    m_Transform.Rotate(new Vector3(0,0, Random.Range(-30f, -60f)));
                    m_DirectionInternal = EDirection.RIGHT;
                }
                else
                {
                    m_Transform.Rotate(new Vector3(0,0, Random.Range(30f, 60f)));
                    m_DirectionInternal = EDirection.LEFT;
                }
            }

            // Holes are laid at most one radius apart along this frame's movement, so fast frames
            // still leave a continuous tunnel, and the last one stops at the missile.
            while (frameDistance > 0)
            {
                // With spacing 0.5 and 0.7 moved, holes go at +0.5 and +0.7, then the counter
                // drops below zero.
                explPos += dir * Mathf.Min(frameDistance, holeDistance);
                frameDistance -= holeDistance;
                m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
            }

        } while (! done);

        m_MapManager.RegisterExplosion(explPos, m_RadiusExplosion);
        Explode(explPos, hardness, false);


    }
}
