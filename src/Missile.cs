/*
 * Base behaviour of a missile that can steer toward the world origin and explodes on impact. Init
 * caches managers and layer masks. Each Update moves a buffered position, tests the path from the
 * old transform position to it against planet, hole and defender colliders, commits the position,
 * then adjusts how sharply the missile turns. Hitting a planet, the explode-all event and Destroy
 * all lead into Explode. Explode pays the missile's gain, plays effects, removes the missile from
 * MapManager's list and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class Missile : ExplosiveElement
{
    protected const float c_Accuracy = 0.00001f;

    private const float c_RotTimeout = 3f;
    private const float c_RotRegDuration = 1f;

    public bool m_FocusCenter = true;
    public ECurveType e_CurveType;
    public float m_SmoothCurve = 1f;
    public float m_SpeedModifier = 1f;
    protected float m_Speed = 5f;
    public int m_Gain;

    public EHapticType e_HapticType;
    public bool m_HasHapticFeedback = true;
    public bool m_ShakeOnExplode = false;
    public float m_ShakeStrength = 0.2f;
    public float m_ShakeDuration = 0.1f;
    public GameObject m_ExplosionAnim;
    public GameObject m_TrailParticles;

    protected bool m_CanMove;
    protected bool m_CanRotate = true;
    protected bool m_AllowForceRotation = true;
    protected bool m_CheckCollisions;
    protected Planet m_CurrentPlanet;
    private CameraManager m_CameraManager;

    protected bool m_InHole;
    protected Vector2 m_HoleEntry;

    protected Vector2 m_PosBuffer;
    protected Vector2 m_MovingBuffer;
    protected Vector2 m_Direction;

    private bool m_RotReg;
    private float m_RotRegBase;
    private float m_RotRegTime;

    protected int m_HoleLayer;
    protected int m_UndestructibleLayer;
    protected int m_EarthAndHoleMask;
    protected int m_EarthAndUndestructibleMask;
    protected int m_EarthLayer;
    protected int m_HoleMask;
    protected int m_SlowMask;
    protected int m_BasicMask;
    protected int m_EffectsMask;

    private bool m_Slow;

    protected override void Awake()
    {
        base.Awake();
        //Choose a random curve
        if (e_CurveType == ECurveType.RANDOM)
        {
            // Random.Range with integers excludes the upper bound, so RANDOM becomes LINEAR or
            // CURVE with equal odds.
            e_CurveType = MissileHelper.curveTypes[UnityEngine.Random.Range(0, MissileHelper.curveTypes.Count)];
        }
        Init();
    }

    protected virtual void Init()
    {
        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_CurrentPlanet = m_MapManager.m_Planet;
        m_CameraManager = MonoSingleton<CameraManager>.Instance;
        m_Slow = false;

        if (m_FocusCenter)
        {
            //Get Initial Rotation
            SetBaseRotation();
        }

        m_PosBuffer = m_Transform.position;
        // Vector3.forward has zero x and y, so as a Vector2 this is zero and the first Move adds
        // no displacement. Move then refills it from the facing direction.
        m_MovingBuffer = Vector3.forward * m_Speed;
        m_RotReg = false;
        // This starts the 3 second clock after which Update begins forcing the turn rate up.
        m_RotRegTime = Time.time;
        m_HoleLayer = LayerMask.NameToLayer("Hole");
        m_EarthLayer = LayerMask.NameToLayer("Planet");
        m_BasicMask = LayerMask.GetMask("Planet", "Hole", "Undestructible");
        m_EarthAndHoleMask = LayerMask.GetMask("Planet", "Hole", "Undestructible");
        m_EarthAndUndestructibleMask = LayerMask.GetMask("Planet", "Undestructible");
        m_EffectsMask = LayerMask.GetMask("Undestructible", "Slow");
        m_HoleMask = LayerMask.GetMask("Hole");
        m_UndestructibleLayer = LayerMask.NameToLayer("Undestructible");
        m_SlowMask = LayerMask.GetMask("Slow");
        m_CanMove = true;
        m_CheckCollisions = true;
        m_InHole = false;
        m_HoleEntry = Vector3.zero;
    }

    protected virtual void Update()
    {
        if (m_CanMove)
        {
            Move();
            //Don't check collisions if the planet is destroyed
            if (m_CheckCollisions)
            {
                CheckCollisions();
            }

            // The transform is written only after CheckCollisions, which needs the previous
            // frame's position as its ray start.
            m_Transform.position = m_PosBuffer;

            if (m_Slow)
            {
                // While slowed, a CURVE missile stops turning toward the centre, since a zero
                // factor makes the curve lerp keep the current heading. This branch also overrides
                // the turn ramp for as long as the slow lasts.
                m_SmoothCurve = 0;
            }
            else if (m_AllowForceRotation && !m_RotReg && (Time.time - m_RotRegTime) > c_RotTimeout)
            {
                m_RotReg = true;
                m_RotRegBase = m_SmoothCurve;
                m_RotRegTime = Time.time;
            }
            else if (m_RotReg)
            {
                // This ramps the turn factor from its value at the timeout up to 100 over one
                // second. For example, with a base of 2, half a second in gives Lerp(2, 100, 0.5)
                // = 51.
                float t = Mathf.Clamp01((Time.time - m_RotRegTime) / c_RotRegDuration);
                m_SmoothCurve = Mathf.Lerp(m_RotRegBase, 100f, t);
            }
            else if (e_CurveType == ECurveType.CURVE)
            {
                // CURVE missiles tighten their turn over time, at the gravity multiplier's rate
                // per second, until the timeout takes over.
                m_SmoothCurve += MonoSingleton<IncrementalManager>.Instance.GetGravityMultiplier() * Time.deltaTime;
            }
        }
    }

    private void OnEnable()
    {
        Events.Instance.AddListener<OnExplodeAllMissiles>(HandleOnPlanetDestroy);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnExplodeAllMissiles>(HandleOnPlanetDestroy);
    }

    private void HandleOnPlanetDestroy(OnExplodeAllMissiles e)
    {
        // For the explode-all event, the blast radius is reset to 1 and hardness 1 is used
        // wherever the missile is.
        m_RadiusExplosion = 1f;
        Explode(transform.position, 1f, true);
    }

    protected virtual void SetBaseRotation()
    {
        MissileHelper.SetBaseRotation(e_CurveType, m_Transform);
    }

    protected void Move()
    {
        // The position advances with the previous frame's velocity before the velocity is
        // recomputed from the current heading, so a turn affects movement one frame later.
        m_PosBuffer += m_MovingBuffer * Time.deltaTime;
        // With every multiplier at 1 the speed is 12 units per second, or 0.6 while slowed because
        // of the divide by 20.
        m_MovingBuffer = m_Transform.up * 12 * m_SpeedModifier * MonoSingleton<IncrementalManager>.Instance.GetSpeedMultiplier() / (m_Slow ? 20 : 1);
        m_MovingBuffer *= MonoSingleton<GameManager>.Instance.SpeedMultiplier;

        m_MapManager.CheckPosition(m_PosBuffer, this);
    }

    protected void CheckCollisions()
    {
        // m_Slow follows whether the new position lies over a Slow collider, and is re-evaluated
        // every frame.
        var hasSlow = Physics2D.OverlapPoint(m_PosBuffer, m_SlowMask);
        if (hasSlow != null)
        {
            m_Slow = true;
        }
        else
        {
            m_Slow = false;
        }

        if (m_InHole)
        {
            if (m_FocusCenter && m_CanRotate)
            {
                m_Transform.rotation = MissileHelper.GetRotation(e_CurveType, m_Transform, m_SmoothCurve);
            }

            m_Direction = m_HoleEntry - m_PosBuffer;

            // The ray runs from the current position back to where the missile entered the hole.
            // With Unity's default of queries starting inside colliders, a position still inside
            // the hole reports a hit at the origin itself. A distance above c_Accuracy, about
            // 0.003 units, therefore means the missile has passed the hole's border.
            var hit = Physics2D.Raycast(m_PosBuffer, m_Direction.normalized, m_Direction.magnitude, m_HoleMask);
            if (hit.transform != null)
            {
                float sqrMagnitude = (hit.point - m_PosBuffer).sqrMagnitude;

                //Has it touched the border of the hole?
                if (sqrMagnitude > c_Accuracy)
                {
                    // Beyond the border, over planet or undestructible ground, the missile either
                    // meets a defender or explodes at the border point. Over empty space it simply
                    // leaves hole mode.
                    var hasPlanet = Physics2D.OverlapPoint(m_PosBuffer, m_EarthAndUndestructibleMask);
                    if (hasPlanet != null)
                    {
                        if (CheckLayers(hasPlanet.transform.gameObject, hit.point))
                        {
                            return;
                        }

                        float hardness = m_CurrentPlanet.GetExplosionLayer(hit.point);
                        OnHitPlanet(hit.point, hardness);
                    }
                    else
                    {
                        m_InHole = false;
                    }
                }
            }
        }
        else
        {
            if (m_FocusCenter && m_CanRotate)
            {
                m_Transform.rotation = MissileHelper.GetRotation(e_CurveType, m_Transform, m_SmoothCurve);
            }

            // The segment from the last committed position to the new one is raycast, so colliders
            // crossed between frames are still caught.
            Vector3 _Direction = new Vector3(m_PosBuffer.x - m_Transform.position.x, m_PosBuffer.y - m_Transform.position.y, 0f);

            var hitPlanet = Physics2D.Raycast(m_Transform.position, _Direction.normalized, _Direction.magnitude, m_EarthAndHoleMask);

            if (hitPlanet.transform != null)
            {
                GameObject hitBox = hitPlanet.transform.gameObject;

                if (hitPlanet.transform != null)
                {
                    if (CheckLayers(hitPlanet.transform.gameObject, hitPlanet.point))
                    {
                        return;
                    }

                    if (hitPlanet.transform.gameObject.layer == m_HoleLayer)
                    {
                        // Entering a hole records the entry point and defers any explosion to the
                        // in-hole branch on following frames.
                        m_InHole = true;
                        m_HoleEntry = hitPlanet.point;
                    }
                    else if (hitPlanet.transform.gameObject.layer == m_EarthLayer)
                    {
                        float hardness = m_CurrentPlanet.GetExplosionLayer(hitPlanet.point);
                        OnHitPlanet(hitPlanet.point, hardness);
                        return;
                    }
                }

                //Cant not explode on effects not from missile
                if (((1 << hitBox.gameObject.layer) & m_EffectsMask) != 0 && !m_InHole)
                {
                    if (CheckLayers(hitBox, hitPlanet.point, true))
                    {
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the hit object is on the Undestructible layer and it or a parent has
    /// an active IDefender. In that case the defender is notified and the missile is destroyed
    /// without a blast, so callers must stop processing this frame.
    /// </summary>
    private bool CheckLayers(GameObject hitBox, Vector2 _Point, bool _CanExplode = false)
    {
        GameObject obj = hitBox.transform.gameObject;

        if (obj.layer == m_UndestructibleLayer)
        {
            IDefender hasDefender = obj.GetComponent<IDefender>();

            if (hasDefender == null)
            {
                hasDefender = obj.GetComponentInParent<IDefender>();
            }
            if (hasDefender != null)
            {
                if (hasDefender.IsActive())
                {
                    hasDefender.OnTouched();
                    Destroy(false);
                    return true;
                }
            }
        }
        return false;
    }

    protected virtual void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        Explode(_Position, _Hardness);
    }

    protected virtual void TriggerExplosionAnim(Vector3 _Position, float _Hardness)
    {
        GameObject _AnimationExplosion = Instantiate(m_ExplosionAnim, _Position, transform.rotation);
        _AnimationExplosion.GetComponent<Animator>().SetTrigger("Explode");
        _AnimationExplosion.transform.SetParent(m_MapManager.m_ParentPlanet);
        // The net scale factor is radius / GetMultiplier(hardness) × power multiplier, since the
        // 0.5 here cancels the × 2 below. For example, radius 2, multiplier 1 and power 1.5 give a
        // threefold scale on x and y.
        var pm = (m_RadiusExplosion / GetMultiplier(_Hardness)) * MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier() * .5f;
        _AnimationExplosion.transform.localScale = new Vector3(_AnimationExplosion.transform.localScale.x * pm * 2, _AnimationExplosion.transform.localScale.y * pm * 2, 1f);
    }

    protected override void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true)
    {
        // The gain is paid even when _WithExplosion is false, as when a defender stops the
        // missile.
        MonoSingleton<GameManager>.Instance.AddMoney(m_Gain);

        //Instantiate _ExplosionAnim
        if (_WithExplosion)
        {
            //Call explosion to hurt objects
            base.Explode(_Position, _Hardness, _WithExplosion);
            TriggerExplosionAnim(_Position, _Hardness);
        }

        if (m_ShakeOnExplode)
        {
            m_CameraManager.Shake(m_ShakeStrength, m_ShakeDuration);
        }

        if (m_HasHapticFeedback)
        {
            MobileHapticManager mobileHapticManager = MobileHapticManager.Instance;
            switch (e_HapticType)
            {
                case EHapticType.LIGHT:
                    mobileHapticManager.Vibrate(MobileHapticManager.E_FeedBackType.ImpactLight);
                    break;
                case EHapticType.MEDIUM:
                    mobileHapticManager.Vibrate(MobileHapticManager.E_FeedBackType.ImpactMedium);
                    break;
                case EHapticType.HEAVY:
                    mobileHapticManager.Vibrate(MobileHapticManager.E_FeedBackType.ImpactHeavy);
                    break;
            }
        }

        RemoveTrail();
        // The missile is removed from MapManager's list before destruction, so the list no longer
        // refers to it.
        m_MapManager.m_MissilesInstantiate.Remove(gameObject);
        Destroy(gameObject);
    }

    protected void RemoveTrail()
    {
        if (m_TrailParticles != null)
        {
            // The trail is detached so it outlives the missile, and is destroyed one second later.
            m_TrailParticles.transform.SetParent(null);
            Destroy(m_TrailParticles, 1f);
            m_TrailParticles.transform.localScale = Vector3.one;
        }
    }

    //Call this when  the missile hits something that it should'nt have hit
    public void Destroy(bool _WithExplosion = true)
    {
        // This explodes at the buffered position, which can be ahead of the transform during
        // CheckCollisions, using the hardness the current planet gives for that point.
        Explode(m_PosBuffer, m_CurrentPlanet.GetExplosionLayer(m_PosBuffer), _WithExplosion);
    }
}
