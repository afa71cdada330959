/*
 * Tower that is both a defender and an explosive, registered with MapManager for both roles from
 * Awake until OnDestroy. As a defender, CheckPosition tests a missile position against an optional
 * view cone and the scaled defense radius. On a hit it faces the missile, shows a laser line for
 * about 0.15 s and destroys the missile. As an explosive, it explodes once when an explosion
 * overlaps its death radius, unless m_CanDie is off. Each frame Update eases the rotation back to
 * the rotation captured in Awake and collapses the line while no laser is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TowerElement : ExplosiveElement, IDefender, IExplosive
{

    public Vector2 m_Direction;
    public float m_Angle;

    public float m_DeathRadius;
    public float m_DefenseRadius;
    public LineRenderer m_LineRenderer;
    public bool m_HasAngle = true;
    public bool m_CanDie = true;

    private bool m_StateExplode = false;
    private Coroutine m_Coroutine;
    private bool m_ActiveLaser = false;
    /// <summary>
    /// Rest orientation captured in Awake; Update lerps back toward it after each shot.
    /// </summary>
    private Quaternion m_BaseRotation;

    protected override void Awake()
    {
        base.Awake();
        m_BaseRotation = m_Transform.rotation;
        m_MapManager.RegisterIExplosive(this);
        m_MapManager.RegisterIDefender(this);
    }

    void OnDestroy()
    {
        m_MapManager.DeregisterIExplosive(this);
        m_MapManager.DeregisterIDefender(this);
    }

    public void Update()
    {
        m_LineRenderer.SetPosition(0, transform.position);

        if (m_ActiveLaser == false)
        {
            // Setting both ends to the same point hides the line.
            m_LineRenderer.SetPosition(1, transform.position);
        }

        // A factor of 0.05 per frame closes 5% of the remaining angle each frame, so the return
        // speed depends on frame rate.
        m_Transform.rotation = Quaternion.Lerp(m_Transform.rotation, m_BaseRotation, 0.05f);
    }

    protected override void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true)
    {
        m_StateExplode = true;
        base.Explode(_Position, _Hardness, _WithExplosion);
    }

    /// <summary>
    /// The endpoint is fixed at the missile's position at launch; m_ActiveLaser stays true for
    /// about 0.15 s of frame time.
    /// </summary>
    public IEnumerator LaunchLaser(Vector3 _Position, Missile _Missile)
    {
        var time = 0.0f;
        m_LineRenderer.SetPosition(1, _Position);
        m_ActiveLaser = true;

        while (time < 0.15f)
        {
            time += Time.deltaTime;
            yield return null;
        }

        m_ActiveLaser = false;
    }

    public void CheckExplosion(Vector3 _Center, float _Radius)
    {
        if (!m_CanDie || m_StateExplode)
        {
            return;
        }

        if (MathHelper.AreCircleIntersecting(m_Transform.position, m_DeathRadius * m_Transform.lossyScale.x, _Center, _Radius))
        {
            // Hardness comes from the planet's explosion layer at the tower's position; false is
            // passed as _WithExplosion.
            Explode(m_Transform.position, MonoSingleton<MapManager>.Instance.m_Planet.GetExplosionLayer(transform.position), false);
        }
    }

    public void Destroy(bool _WithExplosion)
    {
        Destroy(gameObject);
    }

    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {
        if (m_StateExplode)
        {
            return;
        }

        if (m_HasAngle)
        {
            // The forward vector follows the current rotation, so the cone briefly turns with the
            // tower after it aims at a missile.
            Vector2 forward = m_Transform.rotation * m_Direction;
            // Vector2.Angle is unsigned (0 to 180), so m_Angle is a half-angle: a value of 45
            // gives a 90-degree cone.
            var angle = Vector2.Angle(forward, _Position - m_Transform.position);

            if (angle > m_Angle)
            {
                return;
            }
        }

        // For example, m_DefenseRadius 3 at lossyScale 2 gives a radius of 6.
        var radius = m_DefenseRadius * m_Transform.lossyScale.x;

        if (Vector3.Distance(m_Transform.position, _Position) < radius)
        {
            if (m_Coroutine != null)
            {
                // Without this, the earlier laser could clear m_ActiveLaser partway through the
                // new shot's 0.15 s window.
                StopCoroutine(m_Coroutine);
            }
            // Rotates about Z by the signed angle from up to the missile direction, so the tower's
            // up axis points at the missile.
            m_Transform.rotation = Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.up, _Position - m_Transform.position, Vector3.forward), Vector3.forward);
            m_Coroutine = StartCoroutine(LaunchLaser(_Position, _Missile));
            _Missile.Destroy(false);
        }
    }

    public void OnTouched()
    { }

    public bool IsActive()
    {
        return true;
    }

    void OnDrawGizmos()
    {
        var deathRadius = transform.lossyScale.x * m_DeathRadius;
        var safeRadius = transform.lossyScale.x * m_DefenseRadius;
        Vector2 position = transform.position;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(position, deathRadius);
        Gizmos.color = Color.white;

        if (m_HasAngle)
        {
            Vector2 direction = transform.rotation * m_Direction * safeRadius;
            // The cone's two edges are drawn at minus and plus m_Angle around the scaled forward
            // direction.
            Vector2 angleBase = Quaternion.AngleAxis(-m_Angle, Vector3.forward) * direction;
            Vector2 angleEnd = Quaternion.AngleAxis(m_Angle, Vector3.forward) * direction;
            Gizmos.DrawLine(position, position + direction);
            Gizmos.DrawLine(position, position + angleBase);
            Gizmos.DrawLine(position, position + angleEnd);
        }
        else
        {
            Gizmos.DrawWireSphere(position, safeRadius);
        }
    }
}
