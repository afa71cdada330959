/*
 * Gives an element hit points. Each OnTouched flashes it white, launches its FeedbackElement,
 * takes one life and recolours it along a gradient. At zero life it shakes the camera, flashes the
 * UI and destroys the object. Awake registers it with MapManager and OnDestroy deregisters it.
 */
using DG.Tweening;
using UnityEngine;

public class LifeElement : ExplosiveElement, IDefender
{
    [SerializeField]
    public SpriteRenderer m_Renderer;

    public int m_LifePointCount = 10;

    public Color m_StartColor;
    public Color m_EndColor;

    public float m_RadiusElement;


    public Gradient m_ColorGradient;

    /// <summary>
    /// Remaining hits, starting at m_LifePointCount.
    /// </summary>
    protected int m_Life;

    [HideInInspector]
    protected bool m_StateExplode;

    public FeedbackElement m_FeedBackElement;
    

    protected override void Awake()
    {
        base.Awake();

        m_Life = m_LifePointCount;

        m_Renderer.color = m_StartColor;

        m_MapManager.RegisterIExplosive(this as IExplosive);

        // Overwrites the inspector field with the component on this object, which may be null.
        m_FeedBackElement = GetComponent<FeedbackElement>();
    }
    protected virtual void OnDestroy()
    {
        m_MapManager.DeregisterIExplosive(this as IExplosive);
    }
    public void Destroy(bool _WithExplosion = true)
    {
        Debug.Log("DESTROY ");
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, transform.lossyScale.x * m_RadiusElement);
    }
    public void CheckPosition(Vector3 _Position, Missile _Missile) {}
    public virtual void OnTouched()
    {
        // UpdateColor runs when the 0.01 s tween completes, after the decrement below, so it uses
        // the new life value.
        m_Renderer.DOColor(Color.white, 0.01f).OnComplete(UpdateColor);
        if (m_FeedBackElement != null)
        {
            m_FeedBackElement.LaunchFeedback(m_Renderer.color);
        }
        m_Life--;

        // Zero or less ends it, and _WithExplosion is passed as false.
        if (m_Life <= 0) {
            MonoSingleton<CameraManager>.Instance.Shake(0.75f, 0.35f);
            MonoSingleton<UIManager>.Instance.DoFlash();
            Destroy(false);
        }
    }
    protected void UpdateColor()
    {
        // The gradient position is the fraction of life lost: with 10 points and 7 left it is 0.3.
        Color color = m_ColorGradient.Evaluate(1.0f - (float)m_Life / m_LifePointCount);
        m_Renderer.DOColor(color, 0.5f).SetDelay(0.05f);
    }
    public bool IsActive() { return true; }
}
