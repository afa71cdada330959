/*
 * Controls one segment of a rotating shield. SetActivePart switches it between blocking, on the
 * Undestructible layer, and open, on the Planet layer, and tweens its sprite colour. OnTouched
 * gives hit feedback: a scale pop and colour flash only while blocking, plus an optional shield
 * animation in either state.
 */
using UnityEngine;
using DG.Tweening;
public class HexaShieldElement : MonoBehaviour, IDefender {

    public bool m_IsActive;

    private MapManager m_MapManager;

    private SpriteRenderer m_Renderer;

    public GameObject m_ShieldAnim;

    public Color m_HitShieldColor;

    public bool m_ScaleUp = true;

    /// <summary>
    /// Colour restored after a hit flash; it is read from the sprite in Awake and replaced on each
    /// SetActivePart call.
    /// </summary>
    private Color m_ActiveColor;

    void Awake() {
        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_Renderer = GetComponent<SpriteRenderer>();
        m_ActiveColor = m_Renderer.color;
    }

    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {

    }
    public bool IsActive()
    {
        return m_IsActive;
    }
    public void OnTouched()
    {
        if (IsActive())
        {
            if (m_ScaleUp)
                m_Renderer.transform.DOScale(5.3f, 0.05f).SetEase(Ease.InExpo).OnComplete(() => { m_Renderer.transform.DOScale(5.0f, 0.1f); });
            // Flashes to the hit colour, then returns to m_ActiveColor after a 0.05 s delay.
            m_Renderer.DOColor(m_HitShieldColor, 0.1f).OnComplete(() => { m_Renderer.DOColor(m_ActiveColor, 0.2f).SetDelay(0.05f); });
        }
        if (m_ShieldAnim != null)
        {
            m_ShieldAnim.transform.localScale = Vector3.zero;
            // Grows the shield animation from zero to one in 0.15 s, then hides it again at zero
            // scale.
            m_ShieldAnim.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutQuad).OnComplete(() => { m_ShieldAnim.transform.localScale = Vector3.zero; });
        }
    }
    public void SetActivePart(bool _IsActive, Color _Color)
    {
        m_ActiveColor = _Color;
        m_Renderer.DOColor(_Color, 0.2f);
        m_IsActive = _IsActive;
        if (_IsActive) {
            gameObject.layer = LayerMask.NameToLayer("Undestructible");
        } else 
        {
            gameObject.layer = LayerMask.NameToLayer("Planet");

        }
    }

    void OnDestroy()
    {
        m_MapManager.DeregisterIDefender(this);
    }
}
