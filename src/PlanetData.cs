/*
 * Inspector-set build settings that are only read through getters. The two size getters are the
 * only ones that compute anything: each call draws a new random value, so a caller that needs one
 * width several times must keep the result.
 */
using UnityEngine;

/// <summary>
/// How a planet is built: ring count, ring prefab, ring widths and props.
/// </summary>
[System.Serializable]
public class PlanetData
{
    public int m_NumberOfLayers;
    public int m_NumberOfProps;
    public GameObject m_StandardPlanetLayer;
    public float m_MinSmallSize;
    public float m_MaxSmallSize;
    public float m_MinBigSize;
    public float m_MaxBigSize;
    public int m_SmallLayerInARow;

    public int GetNumberOfLayers()
    {
        return m_NumberOfLayers;
    }

    public int GetNumberOfProps()
    {
        return m_NumberOfProps;
    }

    public GameObject GetStandardPlanetLayer()
    {
        return m_StandardPlanetLayer;
    }

    /// <summary>
    /// The float Random.Range includes both ends, so a minimum of 0.2 and a maximum of 0.4 can
    /// return any value from 0.2 to 0.4 inclusive.
    /// </summary>
    public float GetRandomSmallSize()
    {
        return Random.Range(m_MinSmallSize, m_MaxSmallSize);
    }

    public float GetRandomBigSize()
    {
        return Random.Range(m_MinBigSize, m_MaxBigSize);
    }

    public int GetSmallLayerInARow()
    {
        return m_SmallLayerInARow;
    }
}
