/*
 * A one-shot planet-destroying beam. After one frame it parents itself to the planet and turns to
 * face the origin. It then rises to a hover height of 8 times the map's max size, and over one
 * second grows the flash, the beam and its mask together while pulsing haptics. At the end it
 * shakes the camera and raises OnPlanetWillDestroyedEvent; it does not destroy itself.
 */
using System.Collections;
using UnityEngine;

public class Laser : MonoBehaviour
{
    #region Variables

    private const float c_DistToPlanet = 8f;
    private const float c_FireDistance = 2.5f;
    private const float c_MovementDuration = 0.5f;
    private const float c_FireDuration = 1f;

    public SpriteRenderer m_LaserFlash;
    public SpriteRenderer m_Laser;
    public SpriteRenderer m_LaserMask;

    public AnimationCurve m_MovementCurve;
    public AnimationCurve m_FlashCurve;
    public AnimationCurve m_FireCurve;

    private Transform m_Transform;
    private Color m_ColorBuffer;
    private Vector2 m_SizeBuffer;

    private float m_DistToPlanet;

    #endregion

    #region Methods

    private void Awake()
    {
        m_Transform = transform;
        m_ColorBuffer = Color.white;
        m_SizeBuffer = Vector2.one * 0.1f;
        // This is computed in Awake, so the map manager singleton must already exist when the
        // laser spawns.
        m_DistToPlanet = (MonoSingleton<MapManager>.Instance.GetMaxSize() * c_DistToPlanet);
        StartCoroutine(Anim());
    }

    private IEnumerator Anim()
    {
        yield return null;

        m_Transform.SetParent(MonoSingleton<MapManager>.Instance.m_Planet.transform);
        // The rotation is taken from the world position after parenting, aiming local down at the
        // origin.
        m_Transform.rotation = Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.down, -m_Transform.position, Vector3.forward), Vector3.forward);

        yield return null;

        Vector3 basePos = m_Transform.localPosition;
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
            time += Time.deltaTime / c_FireDuration;
            m_LaserFlash.size = Vector2.one * Mathf.Lerp(0.1f, 1f, m_FlashCurve.Evaluate(time));
            m_ColorBuffer.a = Mathf.Lerp(0f, 1f, m_FlashCurve.Evaluate(time));
            m_LaserFlash.color = m_ColorBuffer;
            // The beam length runs from 0.1 up to the hover distance in sprite units; for example,
            // a hover of 8 and a local scale of 2 give a final height of 4.
            m_SizeBuffer.y = Mathf.Lerp(0.1f, (m_DistToPlanet) / m_Transform.localScale.y, m_FireCurve.Evaluate(time));
            m_Laser.size = m_SizeBuffer;
            m_LaserMask.size = m_SizeBuffer;
            if (time >= offsetTimer)
            {
                MobileHapticManager.Instance.Vibrate(MobileHapticManager.E_FeedBackType.ImpactLight);
                offsetTimer += 0.1f;
            }
            yield return null;
        }

        // The shake and the event come only after the beam has fully grown.
        MonoSingleton<CameraManager>.Instance.Shake(.35f, 1f);

        Events.Instance.Raise(new OnPlanetWillDestroyedEvent());
    }

    #endregion
}
