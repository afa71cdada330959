using UnityEngine;

public class PlanetBase : Planet
{

    public PlanetDesign m_PlanetDesign;

    public override void Init()
    {
        base.Init();
        
        m_PlanetDesign.m_Planet = this;
        m_PlanetDesign.Init();
    }

    /// <summary>
    /// Layers are checked from the centre ring outward; the first ring containing the point decides
    /// the result.
    /// </summary>
    public override float GetExplosionLayer(Vector3 _PosExplosion)
    {
        float layerModifier = 1;


        for (int i = 0; i < m_PlanetDesign.m_PlanetLayers.Count; i++)
        {
            // Compares squared distances to avoid a square root; the ring's world radius is
            // collider radius times its scale.
            if (_PosExplosion.sqrMagnitude < Mathf.Pow(m_PlanetDesign.m_PlanetLayers[i].GetRadius() * m_PlanetDesign.m_PlanetLayers[i].GetScale(), 2))
            {
                // Hardness 5 of 10 layers gives Lerp(0.2, 0.4, 0.5) = 0.3; outside every ring the
                // value falls back to 0.2.
                return Mathf.Lerp(0.2f, 0.4f, (float)m_PlanetDesign.m_PlanetLayers[i].GetHardness() / m_PlanetDesign.m_NumberOfLayers) * layerModifier;
            }

        }

        return 0.2f * layerModifier;
    }


}
