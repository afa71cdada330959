using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One galaxy: its planet prefabs and data, its boss, its size and its level multiplier.
/// </summary>
[System.Serializable]
public class LevelData
{
    public List<GameObject> m_Planets;
    public PlanetData m_PlanetData;
    public BossComponent m_Boss;
    public GameObject m_ShipPrestige;
    public int m_NumberOfPlanets = 3;
    public float m_LevelMultiplier = 1f;

    public GameObject GetPlanet()
    {
        return m_Planets[Random.Range(0, m_Planets.Count)];
    }
}
