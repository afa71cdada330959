using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current planet and the galaxies' data, relays missile positions to defenders and
/// blasts to explosives, and turns blasts into holes; a hole over the centre destroys the planet.
/// </summary>
public class MapManager : MonoSingleton<MapManager>
{
    public LevelData[] m_LevelsData;
    public ColorLayer[] m_LayerColors;
    public PropsBehaviour m_PropsBehaviour;
    public float m_MaxSize = 1f;
    public float m_ReferenceSize = 1f;
    public Transform m_ParentMap;

    [HideInInspector]
    public Planet m_Planet;
    [HideInInspector]
    public Transform m_ParentPlanet;
    [HideInInspector]
    public List<GameObject> m_MissilesInstantiate = new List<GameObject>();
    [HideInInspector]
    public float m_RelativeSizeMultiplier = 1f;

    private List<IDefender> m_Defenders = new List<IDefender>();
    private List<IExplosive> m_Explosives = new List<IExplosive>();
    private ColorLayer m_ActualColorLayer;
    private Planet m_DestroyedPlanet;

    private void OnEnable()
    {
        Events.Instance.AddListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroyed);
        Events.Instance.AddListener<OnUnloadPlanet>(HandleOnUnloadPlanet);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroyed);
        Events.Instance.RemoveListener<OnUnloadPlanet>(HandleOnUnloadPlanet);
    }

    private void HandleOnPlanetWillDestroyed(OnPlanetWillDestroyedEvent e)
    {
        // Also covers the Laser, which raises the event itself.
        m_DestroyedPlanet = m_Planet;
    }

    private void HandleOnUnloadPlanet(OnUnloadPlanet e)
    {
        // The next planet picks a new palette.
        m_ActualColorLayer = null;
    }

    public void RegisterIDefender(IDefender _Defender)
    {
        if (_Defender != null) m_Defenders.Add(_Defender);
    }

    public void DeregisterIDefender(IDefender _Defender)
    {
        m_Defenders.Remove(_Defender);
    }

    public void RegisterIExplosive(IExplosive _Explosive)
    {
        if (_Explosive != null) m_Explosives.Add(_Explosive);
    }

    public void DeregisterIExplosive(IExplosive _Explosive)
    {
        m_Explosives.Remove(_Explosive);
    }

    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {
        for (int i = 0; i < m_Defenders.Count; i++)
        {
            m_Defenders[i].CheckPosition(_Position, _Missile);
        }
    }

    public void CheckExplosion(Vector3 _Center, float _Radius)
    {
        // A copy: explosives deregister and chain further blasts while this runs.
        foreach (IExplosive explosive in m_Explosives.ToArray())
        {
            explosive.CheckExplosion(_Center, _Radius);
        }
    }

    public void RegisterExplosion(Vector3 _Center, float _Radius)
    {
        MonoSingleton<HoleManager>.Instance.MakeHole(_Center, _Radius);

        // The planet centre is the origin; one destruction per planet.
        if (m_DestroyedPlanet != m_Planet && ((Vector2)_Center).magnitude < _Radius)
        {
            m_DestroyedPlanet = m_Planet;
            Events.Instance.Raise(new OnPlanetWillDestroyedEvent());
        }
    }

    public LevelData GetLevelData()
    {
        int galaxy = MonoSingleton<GameManager>.Instance.m_GalaxyLevel;
        // Galaxies past the last one reuse the list from the start.
        return m_LevelsData[(galaxy - 1) % m_LevelsData.Length];
    }

    public PlanetData GetPlanetData()
    {
        return GetLevelData().m_PlanetData;
    }

    public BossComponent GetBoss()
    {
        return GetLevelData().m_Boss;
    }

    public ColorLayer GetActualColorLayer()
    {
        if (m_ActualColorLayer == null)
        {
            m_ActualColorLayer = m_LayerColors[Random.Range(0, m_LayerColors.Length)];
        }
        return m_ActualColorLayer;
    }

    public ColorLayer[] GetColorLayers()
    {
        return m_LayerColors;
    }

    public float GetMaxSize()
    {
        return m_MaxSize;
    }

    public void UpdateSize()
    {
        m_RelativeSizeMultiplier = GetMaxSize() / m_ReferenceSize;
    }

    public PropsBehaviour GetPropsBehaviour()
    {
        return m_PropsBehaviour;
    }
}
