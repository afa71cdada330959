/*
 * One ring of a planet, set up by PlanetDesign through Init after Awake has cached its sprite
 * renderer and collider. Init copies the ring's layer number into its sorting order, scale and
 * hardness. It then colours the ring according to its position. The radius, scale and hardness
 * getters feed PlanetBase.GetExplosionLayer.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlanetLayer : MonoBehaviour
{

    private int m_LayerNumber;
    private SpriteRenderer m_PlanetBackgroundSprite;
    public SpriteRenderer m_PlanetFrontSprite;
    private CircleCollider2D m_CircleCollider;

    public int m_Hardness;
    private PlanetBase m_Planet;

    private Color m_MainColor;

    public bool m_IsBoss;

    private void Awake()
    {
        m_PlanetBackgroundSprite = GetComponent<SpriteRenderer>();
        m_CircleCollider = GetComponent<CircleCollider2D>();
    }

    public void Init(PlayerLayerInfo _LayerInfo, bool _LastLayer = false)
    {
        m_LayerNumber = _LayerInfo.m_Layer;
        // Layer 5 gets orders 10 and 11, and layer 4 gets 8 and 9. Each front sprite therefore
        // draws just above its own background, and inner rings, which have higher numbers, draw
        // over outer ones.
        m_PlanetBackgroundSprite.sortingOrder = _LayerInfo.m_Layer * 2;
        m_PlanetFrontSprite.sortingOrder = (_LayerInfo.m_Layer * 2) + 1;

        transform.localScale = new Vector3(_LayerInfo.m_Scale, _LayerInfo.m_Scale, 1);
        // Hardness equals the layer number, so inner rings are harder.
        m_Hardness = _LayerInfo.m_Layer;
        m_Planet = GetComponentInParent<PlanetBase>();

        SetColors(_LayerInfo.m_IsCenter, _LayerInfo.m_Layer, _LastLayer);
    }

    void SetColors(bool middle, int _LayerNumber, bool _LastLayer = false)
    {
        Color lineColor;
        lineColor = new Color();

        // Layer 1 is darkest, layers below 5 take a random pattern colour and all others use the
        // secondary set. The last-ring and centre checks below then override this, and the centre
        // wins.
        if (_LayerNumber == 1)
        {
            m_MainColor = m_Planet.m_LayerColors.m_DarkestColor;
        }
        else if (_LayerNumber < 5)
        {
            m_MainColor = m_Planet.m_LayerColors.GetRandomPatternColor();
        }
        else
        {
            m_MainColor = m_Planet.m_PlanetDesign.m_SecondaryColorLayer.GetRandomPatternColor();
        }
        if (_LastLayer)
        {
            m_MainColor = m_Planet.m_LayerColors.m_DarkestColor;
        }

        if (middle)
        {
            m_MainColor = m_Planet.m_PlanetDesign.m_ColorAtCenter;
            
        }

        m_PlanetBackgroundSprite.GetComponent<Renderer>().material.SetColor("_Color", m_MainColor);
        // lineColor starts as all zeros, so the front sprite ends up black at half alpha.
        lineColor = new Color(lineColor.r, lineColor.g, lineColor.b, 0.5f);
        m_PlanetFrontSprite.GetComponent<Renderer>().material.SetColor("_Color", lineColor);
    }

    public float GetRadius()
    {
        // This is the collider's local radius; PlanetBase multiplies it by GetScale to get the
        // world radius.
        return m_CircleCollider.radius;
    }


    public float GetScale()
    {
        return transform.localScale.x;
    }

    public int GetLayer()
    {
        return m_LayerNumber;
    }

    public Color GetMainColor()
    {
        return m_MainColor;
    }
    public int GetHardness()
    {
        return m_Hardness;
    }
}
