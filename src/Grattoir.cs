/*
 * A turret that rises from its spawn point to a fixed height above the planet and charges a flash.
 * It then orbits slowly while firing m_FireCount shots, one every m_FireRate seconds, and finally
 * destroys itself. Each shot marches toward the world origin to find the first solid point,
 * passing through holes already dug. There it either carves the planet or touches an
 * undestructible defender. Awake caches the layer masks the march needs, Start parents the turret
 * to the planet and launches Anim, and Update orbits only once firing begins.
 */
using System.Collections;
using UnityEngine;

public class Grattoir : ExplosiveElement
{
    #region Variables

    private const float c_DistToPlanet = 8f;
    private const float c_MovementDuration = 0.5f;
    private const float c_LaserDuration = 1f;

    [Header("Grattoir")]
    public SpriteRenderer m_LaserFlash;
    public SpriteRenderer m_Laser;

    public AnimationCurve m_MovementCurve;
    public AnimationCurve m_FlashCurve;
    public AnimationCurve m_FireCurve;

    private Color m_ColorBuffer;
    private Vector2 m_SizeBuffer;

    private float m_DistToPlanet;
    private bool m_IsRotating;

    private int m_AllMask;
    private int m_EarthAndUndestructible;
    private int m_HoleMask;

    private int m_HoleLayer;
    private int m_UndestructibleLayer;

    public int m_FireCount = 30;
    public float m_FireRate = 0.2f;


    #endregion

    #region Methods

    protected override void Awake()
    {
        base.Awake();
        m_ColorBuffer = Color.white;
        m_SizeBuffer = Vector2.one * 0.1f;
        m_IsRotating = false;
        m_AllMask = LayerMask.GetMask("Planet", "Hole", "Undestructible");
        m_EarthAndUndestructible = LayerMask.GetMask("Planet", "Undestructible");
        m_HoleMask = LayerMask.GetMask("Hole");
        m_HoleLayer = LayerMask.NameToLayer("Hole");
        m_UndestructibleLayer = LayerMask.NameToLayer("Undestructible");
    }

    private void Start()
    {
        m_Transform.SetParent(m_MapManager.m_Planet.transform);
        StartCoroutine(Anim());
    }

    private void Update()
    {
        // Orbits the world origin clockwise at 10 degrees per second, sweeping the aim point
        // across the surface between shots.
        if (m_IsRotating)
        {
            m_Transform.RotateAround(Vector3.zero, Vector3.forward, -10f * Time.deltaTime);
        }
    }

    private IEnumerator Anim()
    {
        m_Transform.rotation = Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.down, -m_Transform.position, Vector3.forward), Vector3.forward);

        Vector3 basePos = m_Transform.localPosition;
        m_DistToPlanet = (MonoSingleton<MapManager>.Instance.GetMaxSize() * c_DistToPlanet);
        Vector3 destPos = m_Transform.localPosition.normalized * m_DistToPlanet;

        float time = 0;

        while (time < 1f)
        {
            time += Time.deltaTime / c_MovementDuration;
            m_Transform.localPosition = Vector3.Lerp(basePos, destPos, m_MovementCurve.Evaluate(time));
            yield return null;
        }

        yield return null;

        time = 0;
        float offsetTimer = 0.1f;
        while (time < 1f)
        {
            time += Time.deltaTime / c_LaserDuration;
            m_LaserFlash.size = Vector2.one * Mathf.Lerp(0.1f, 1f, m_FlashCurve.Evaluate(time));
            m_ColorBuffer.a = Mathf.Lerp(0f, 1f, m_FlashCurve.Evaluate(time));
            m_LaserFlash.color = m_ColorBuffer;
            // A light haptic pulse fires at every tenth of the charge time, about ten in all.
            if (time >= offsetTimer)
            {
                MobileHapticManager.Instance.Vibrate(MobileHapticManager.E_FeedBackType.ImpactLight);
                offsetTimer += 0.1f;
            }
            yield return null;
        }

        m_IsRotating = true;

        for (int i = 0; i < m_FireCount; i++)
        {
            IDefender defender;

            // The step is 1/80 of the hover distance; for example, a max size of 1 gives 8 units
            // and steps of 0.1.
            Vector2 shootPoint = FindNearestEarthPoint(m_Transform.position, m_DistToPlanet * 0.0125f, false, Vector2.zero, out defender);

            if(defender == null)
            {
                float hardness = m_MapManager.m_Planet.GetExplosionLayer(shootPoint);
                // Uses the same sizing as DigBoomMissile: the radius over the planet's multiplier
                // at the shot point, times the power multiplier, halved.
                float finalRadius = m_RadiusExplosion / GetMultiplier(hardness) * MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier() * .5f;
                m_MapManager.CheckExplosion(shootPoint, finalRadius);
                m_MapManager.RegisterExplosion(shootPoint, finalRadius);
            }
            else
            {
                defender.OnTouched();
            }

            // Stretches the beam to the shot point; dividing by the local scale turns world
            // distance into sprite size.
            m_Laser.size = new Vector2(m_Laser.size.x, Vector2.Distance(m_Laser.transform.position, shootPoint) / m_Transform.localScale.y);

            yield return new WaitForSeconds(m_FireRate);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Recursive march toward the origin, one _Step at a time. Outside a hole it raycasts one step
    /// against the planet, hole and undestructible layers. Inside a hole it tracks where the hole
    /// ends, so dug tunnels are skipped and the shot lands on the first remaining ground.
    /// </summary>
    private Vector2 FindNearestEarthPoint(Vector2 _Pos, float _Step, bool _InHole, Vector2 _HoleEntry, out IDefender _Defender, int _Iteration = 0)
    {
        // Caps the march at 100 steps, for example 10 units at a step of 0.1; past that the shot
        // falls back to the origin with no defender.
        if(_Iteration >= 100)
        {
            _Defender = null;
            return Vector2.zero;
        }

        Vector2 dir = (-_Pos).normalized;
        Vector2 offsetPos = _Pos + dir * _Step;

        if (_InHole)
        {
            dir = _HoleEntry - offsetPos;
            // Casts only against holes, from the new position back to where the march entered the
            // hole.
            RaycastHit2D holeHit = Physics2D.Raycast(offsetPos, dir.normalized, dir.magnitude, m_HoleMask);

            if (holeHit.transform != null)
            {
                float distToHoleExit = (holeHit.point - offsetPos).sqrMagnitude;
                // A hit farther than 0.1 units (0.01 squared) is read as the position having left
                // the hole, with the hit point as the hole's far edge.
                if (distToHoleExit > .01f)
                {
                    Collider2D collider = Physics2D.OverlapPoint(offsetPos, m_EarthAndUndestructible);

                    if (collider == null)
                    {
                        // The march has left the hole into empty space, so it resumes the normal
                        // search.
                        return FindNearestEarthPoint(offsetPos, _Step, false, Vector2.zero, out _Defender, _Iteration + 1);
                    }
                    int layer = collider.gameObject.layer;
                    _Defender = null;
                    if (layer == m_UndestructibleLayer)
                    {
                        _Defender = collider.gameObject.GetComponent<IDefender>();
                    }
                    return holeHit.point;
                }
            }
        }
        else
        {
            RaycastHit2D hit = Physics2D.Raycast(_Pos, dir, _Step, m_AllMask);

            if (hit.transform != null)
            {
                GameObject obj = hit.transform.gameObject;
                int layer = obj.layer;
                if (layer == m_HoleLayer)
                {
                    // On entering a hole, the entry point is remembered and the march continues
                    // inside it.
                    return FindNearestEarthPoint(offsetPos, _Step, true, hit.point, out _Defender, _Iteration + 1);
                }
                else if (layer == m_UndestructibleLayer)
                {
                    // If no IDefender is found, the defender is null, so Anim treats the hit like
                    // plain ground and carves there.
                    _Defender = obj.GetComponent<IDefender>();
                    return hit.point;
                }
                else
                {
                    _Defender = null;
                    return hit.point;
                }
            }
        }

        return FindNearestEarthPoint(offsetPos, _Step, _InHole, _HoleEntry, out _Defender, _Iteration + 1);
    }

    #endregion
}
