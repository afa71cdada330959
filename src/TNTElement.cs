/*
 * Explosive crate registered with MapManager so that it is tested against other explosions. When
 * an explosion circle overlaps its scaled radius, it shakes the camera, flashes the UI and
 * explodes through ExplosiveElement with hardness 0.2. The flag keeps each crate from triggering
 * more than once.
 */
using UnityEngine;
using DG.Tweening;

public class TNTElement : ExplosiveElement, IExplosive
{
    public float m_RadiusElement;
    private bool m_StateExplode = false;

    protected override void Awake()
    {
        base.Awake();
        m_MapManager.RegisterIExplosive(this);
    }

    void OnDestroy()
    {
        m_MapManager.DeregisterIExplosive(this);
    }

    protected override void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true)
    {
        // The flag is set before the base call, so any later CheckExplosion on this crate returns
        // at once.
        m_StateExplode = true;
        base.Explode(_Position, _Hardness, _WithExplosion);
    }

    public void CheckExplosion(Vector3 _Center, float _Radius)
    {
        if (m_StateExplode)
        {
            return;
        }

        // The radius scales with localScale.x: for example, m_RadiusElement 1 at scale 2 gives a
        // radius of 2.
        if (MathHelper.AreCircleIntersecting(transform.position, m_RadiusElement * transform.localScale.x, _Center, _Radius))
        {
            MonoSingleton<CameraManager>.Instance.Shake(0.75f, 0.35f);
            MonoSingleton<UIManager>.Instance.DoFlash();
            Explode(transform.position, 0.2f);
        }
    }

    public void Destroy(bool _WithExplosion = true)
    {
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, transform.localScale.x * m_RadiusElement);
    }
}
