/*
 * Plants the missile where it hits the planet and parents it to the planet. It goes off after
 * m_ExplosionDelay seconds, or sooner when another registered explosion reaches it. On exploding
 * it scatters m_MiniBombCount smaller mini bombs in a fan before the base explosion runs.
 */
using System.Collections;
using UnityEngine;

public class FireworkMissile : Missile, IExplosive
{
    #region Variables

    [Header("Firework")]
    public GameObject m_MiniBomb;
    public float m_ExplosionDelay = 1f;
    public int m_MiniBombCount = 10;
    private Coroutine m_ExplosionCoroutine;
    private float m_Hardness;

    #endregion
 
    #region Methods

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_MapManager = MonoSingleton<MapManager>.Instance;
        // Registering lets the map manager pass other blasts to CheckExplosion; Explode
        // deregisters it first.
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

        for (int i = 0; i < m_MiniBombCount; i++)
        {
            // The z angle points toward the world origin, and the offset of up to 90 degrees
            // either side fans the bombs within a half circle around it.
            Quaternion initRot = Quaternion.LookRotation(-m_Transform.position, Vector3.forward);
            float rotOffset = Random.Range(-90f, 90f);
            GameObject obj = Instantiate(m_MiniBomb, m_Transform.position, Quaternion.Euler(0, 0, initRot.eulerAngles.z + rotOffset));
            // Each mini bomb is shrunk to 80% of its prefab scale.
            obj.transform.localScale /= 1.25f;
            MonoSingleton<MapManager>.Instance.m_MissilesInstantiate.Add(obj);
        }
        base.Explode(_Position, _Hardness, _WithExplosion);
    }

    public void CheckExplosion(Vector3 _Center, float _Radius)
    {
        if (MathHelper.AreCircleIntersecting(m_Transform.position, 0.5f, _Center, _Radius))
        {
            // Stopping the timed coroutine keeps it from running Explode a second time.
            if (m_ExplosionCoroutine != null)
                StopCoroutine(m_ExplosionCoroutine);
            Explode(m_Transform.position, m_Hardness);
        }
    }

    #endregion
}
