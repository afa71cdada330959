/*
 * A planet variant used as the boss. It is scaled up by the map's maximum size, uses one fixed
 * hardness for every explosion, and can set its own background color.
 */
using UnityEngine;
using DG.Tweening;

public class Boss : Planet
{

    public float m_ExplosionForce = 0.4f;

    private Transform m_Transform;

    [HideInInspector]
    public BossComponent m_Component;

    public override void Init()
    {
        base.Init();
        m_Transform = transform;
        m_Transform.localScale *= MonoSingleton<MapManager>.Instance.GetMaxSize();
    }

    public override float GetExplosionLayer(Vector3 _PosExplosion)
    {
        // The explosion point is ignored, so every hit on the boss uses m_ExplosionForce.
        return m_ExplosionForce;
    }

    public override void SetBackgroundColor()
    {
        if (m_Component.m_HasBackgroundColor)
        {
            m_HasCustomBackground = true;
            MonoSingleton<BackgroundManager>.Instance.UpdateBackgroundColor(m_Component.m_ColorLayer.GetRandomBackgroundColor());
            Events.Instance.Raise(new OnLoadUI { m_ColorLayer = m_Component.m_ColorLayer });
        }
        else
        {
            base.SetBackgroundColor();
        }
    }
}
