/*
 * Places a defender at a random point in a ring around the world origin, spins it in place, and
 * makes it teleport when a missile comes close. Awake registers it with MapManager as an IDefender
 * and OnDestroy deregisters it. CheckPosition takes a missile position and, inside the defense
 * radius, starts BlinkCoroutine. The coroutine fades the sprite out, moves it, fades it back and
 * then waits out a stun period before it reacts to missiles again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blink : LifeElement, IDefender {

    /// <summary>
    /// Ring bounds for RandomizePosition, multiplied by the object's lossy x scale.
    /// </summary>
    public float m_MinRadius = 1.0f;
    public float m_MaxRadius = 2.0f;
    /// <summary>
    /// Trigger distance for CheckPosition, also scaled: 0.5 at scale 2 gives 1.0.
    /// </summary>
    public float m_DefenseRadius = 0.5f;
    public float m_StunDuration = 2.0f;
    public float m_BlinkDuration = 0.2f;
    public float m_RotationSpeed = 5.0f;

    private PolygonCollider2D m_Collider;

    /// <summary>
    /// False from the start of a blink until the stun wait ends, so CheckPosition ignores missiles
    /// during that time.
    /// </summary>
    private bool m_DetectMissiles;

    private Color m_ColorBuffer;

    /// <summary>
    /// Handle of the last started blink, which is stopped before a new one starts.
    /// </summary>
    private Coroutine m_Coroutine;


    protected override void Awake(){
        base.Awake();

        m_Collider = GetComponent<PolygonCollider2D>();

        m_DetectMissiles = true;

        RandomizePosition();

        m_MapManager.RegisterIDefender(this);
    }
    private void Update(){
        // Rotating around its own position makes it spin in place about the z axis.
        m_Transform.RotateAround(m_Transform.position, Vector3.forward, m_RotationSpeed * Time.deltaTime);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_MapManager.DeregisterIDefender(this);
    }
    private void RandomizePosition()
    {
        float scale = m_Transform.lossyScale.x;
        // Picks an angle in 0..360 and a distance between the scaled bounds, then rotates the
        // right vector by that angle: angle 90 with distance 1.5 gives (0, 1.5, 0).
        m_Transform.position = Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.forward) * Vector2.right * Random.Range(m_MinRadius * scale, m_MaxRadius * scale);
    }
    IEnumerator BlinkCoroutine()
    {
        m_ColorBuffer = m_Renderer.material.color;

        // The collider stays off while the sprite is fading or moving, so nothing can hit it
        // mid-blink.
        m_Collider.enabled = false;

        m_DetectMissiles = false;

        float time = 0.0f;

        //DESAPPARITION
        while (time < 1.0f)
        {
            // time is normalized progress: with a 0.2 s blink at 60 fps each frame adds about
            // 0.083, so the fade takes about 12 frames.
            time += Time.deltaTime / m_BlinkDuration;
            m_ColorBuffer.a = Mathf.Lerp(1.0f, 0.0f, time);
            m_Renderer.material.color = m_ColorBuffer;
            yield return null; 
        }
        
        m_ColorBuffer.a = 0.0f;
        m_Renderer.material.color = m_ColorBuffer;

        RandomizePosition();

        // Waits one frame at the new spot, fully transparent, before fading back in.
        yield return null;

        time = 0.0f;
        //REAPPARITION
        while (time < 1.0f)
        {
            time += Time.deltaTime / m_BlinkDuration;
            m_ColorBuffer.a = Mathf.Lerp(0.0f, 1.0f, time);
            m_Renderer.material.color = m_ColorBuffer;
            yield return null;
        }

        m_Collider.enabled = true;

        m_ColorBuffer.a = 1.0f;
        m_Renderer.material.color = m_ColorBuffer;

        // The stun: it is visible and hittable again but does not blink for m_StunDuration
        // seconds.
        yield return new WaitForSeconds(m_StunDuration);

        m_DetectMissiles = true;
    }
    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {
        if (m_StateExplode || !m_DetectMissiles) return;
        float defenseRadius = m_DefenseRadius * m_Transform.lossyScale.x;
        if (Vector3.Distance(m_Transform.position, _Position) < defenseRadius){
            if (m_Coroutine != null) StopCoroutine(m_Coroutine);
            m_Coroutine = StartCoroutine(BlinkCoroutine());
        }
    }
    public void OnTouched() {}
    public bool IsActive()
    {
        return true;
    }
    /// <summary>
    /// Editor gizmos showing the ring bounds in red and the defense radius in blue.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_MinRadius * transform.lossyScale.x);
        Gizmos.DrawWireSphere(transform.position, m_MaxRadius * transform.lossyScale.x);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, m_DefenseRadius * transform.lossyScale.x);
    }
}
