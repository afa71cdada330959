/*
 * Makes a defender piece that pulses forever. It waits, shrinks while sliding out by m_Offset
 * along a curve, waits again, then grows while sliding back. Awake registers it with MapManager
 * and OnDestroy deregisters it. A hit only flashes the sprite, and CheckPosition does nothing.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Fragment : MonoBehaviour, IDefender
{
    public AnimationCurve m_Curve;

    public float m_AnimDuration;
    public float m_TempoDuration;

    public Vector3 m_Offset;
    public Color m_HitColor;

    private Transform m_Transform;
    private SpriteRenderer m_SpriteRenderer;

    MapManager m_MapManager;


    /// <summary>
    /// Both ends are local positions captured in Awake, so the motion follows the parent.
    /// </summary>
    private Vector3 m_Start;
    private Vector3 m_End;
    private void Awake()
    {
        m_Transform = transform;
        m_SpriteRenderer = GetComponent<SpriteRenderer>();

        m_MapManager = MonoSingleton<MapManager>.Instance;

        m_Start = m_Transform.localPosition;
        m_End = m_Start + m_Offset;

        m_MapManager.RegisterIDefender(this);
    }
    private void OnDestroy()
    {
        m_MapManager.DeregisterIDefender(this);
    }
    void Start () {
        StartCoroutine(MovementCoroutine());
	}

    IEnumerator MovementCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_TempoDuration);
            // The scale tween runs for 1 s on its own and is not awaited by the slide loop.
            transform.DOScale(0.75f, 1.0f).SetEase(Ease.OutQuint);
            float time = 0.0f;

            while(time < 1.0f)
            {
                // With m_AnimDuration 0.5 at 60 fps, time grows by about 0.033 per frame, so one
                // slide takes about 30 frames.
                time += Time.deltaTime / m_AnimDuration;
                // Vector3.Lerp clamps its factor, so curve values outside 0..1 stay at the ends.
                m_Transform.localPosition = Vector3.Lerp(m_Start, m_End, m_Curve.Evaluate(time));
                yield return null;
            }

            yield return new WaitForSeconds(m_TempoDuration);
            transform.DOScale(1.0f, 0.5f).SetEase(Ease.InExpo);

            time = 0.0f;

            while(time < 1.0f)
            {
                time += Time.deltaTime / m_AnimDuration;
                m_Transform.localPosition = Vector3.Lerp(m_End, m_Start, m_Curve.Evaluate(time));
                yield return null;
            }
        }
    }


    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {
    }

    public void OnTouched()
    {
        // Flashes to m_HitColor for 0.1 s, then goes to white rather than to the earlier colour.
        m_SpriteRenderer.DOColor(m_HitColor, 0.1f).OnComplete(() => 
        {
            m_SpriteRenderer.DOColor(Color.white, 0.1f);    
        });
    }

    public bool IsActive()
    {
        return true;
    }
}
