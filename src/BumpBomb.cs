/*
 * Makes a missile bounce off the planet a set number of times before it explodes normally. Each of
 * the first m_ExplosionIteration hits plays the explosion animation, registers an explosion,
 * vibrates, shakes the camera and turns the missile. Later hits fall through to the base Missile
 * handling.
 */
using UnityEngine;

public class BumpBomb : Missile
{
    public int m_ExplosionIteration = 5;

    private int m_NumberOfIteration;

    private Vector3 m_BufferVector;

    private float m_Time;

    private int m_NextDirection;
    private void Start()
    {
        // Bounce side is chosen once per bomb, either -1 or 1.
        m_NextDirection = Random.value > 0.5f ? -1 : 1;
        m_AllowForceRotation = false;
    }
    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        float explosionSize = (m_RadiusExplosion / GetMultiplier(_Hardness)) * (MonoSingleton<IncrementalManager>.Instance.GetPowerMultiplier()) * 0.5f;
        if(m_NumberOfIteration < m_ExplosionIteration)
        {
          
            TriggerExplosionAnim(_Position, _Hardness);
            // Only RegisterExplosion is called here, without the CheckExplosion that
            // ExplosiveElement.Explode also performs.
            m_MapManager.RegisterExplosion(transform.position, explosionSize);

            Vector3 position = transform.position.normalized;
            // Adds the outward radial vector to its perpendicular, giving a heading halfway
            // between outward and tangential: at (1,0,0) with +1 this is (1,1,0)/√2.
            Vector3 direction = ( position + Vector3.Cross(Vector3.forward * m_NextDirection, position) ).normalized;
            Debug.Log("BUFFER : " + m_BufferVector);

            MobileHapticManager.Instance.Vibrate(MobileHapticManager.E_FeedBackType.ImpactMedium);
            MonoSingleton<CameraManager>.Instance.Shake(m_ShakeStrength, m_ShakeDuration);
            transform.up = direction;
            m_NumberOfIteration++;

            m_Time = Time.time;
        }
        else
        {
            base.OnHitPlanet(_Position, _Hardness);
        }
    }
}
