/*
 * On impact, the bomb anchors itself to the planet, stops moving and checking collisions, and
 * starts a timer that explodes it after m_ExplosionDelay seconds. While stuck, it is registered
 * with the map manager as an IExplosive. An overlapping blast passed to CheckExplosion detonates
 * it early, and Explode deregisters it either way.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StickyBomb : Missile, IExplosive
{
    [SerializeField]
    public float m_ExplosionDelay = 2f;

    private Coroutine m_ExplosionCoroutine;
    /// <summary>
    /// Kept so an early detonation from CheckExplosion uses the same hardness as the timed one.
    /// </summary>
    private float m_Hardness;

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_MapManager.RegisterIExplosive(this);
        m_Hardness = _Hardness;

        m_CanMove = false;
        m_CheckCollisions = false;

        m_Transform.SetParent(m_MapManager.m_Planet.transform);
        m_Transform.position = _Position;

        RemoveTrail();

        m_ExplosionCoroutine = StartCoroutine(ExplodeCoroutine(_Hardness));
    }

    private IEnumerator ExplodeCoroutine(float _Hardness)
    {
        yield return new WaitForSeconds(m_ExplosionDelay);

        Explode(m_Transform.position, _Hardness);
    }

    protected override void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true)
    {
        m_MapManager.DeregisterIExplosive(this);
        
        base.Explode(_Position, _Hardness, _WithExplosion);
    }

    public void CheckExplosion(Vector3 _Center, float _Radius)
    {
        if (m_Transform == null)
        {
            return;
        }

        bool areIntersecting = MathHelper.AreCircleIntersecting(
            m_Transform.position, 0.5f,
            _Center, _Radius);

        if (areIntersecting)
        {
            if (m_ExplosionCoroutine != null)
            {
                // Stopping the timer keeps the delayed explosion from firing again after this one.
                StopCoroutine(m_ExplosionCoroutine);
            }

            Explode(m_Transform.position, m_Hardness);
        }
    }
}
