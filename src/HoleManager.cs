using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the holes on the current planet and removes the oldest when a planet regenerates.
/// </summary>
public class HoleManager : MonoSingleton<HoleManager>
{
    public GameObject m_HolePrefab;

    [HideInInspector]
    public List<GameObject> m_Holes = new List<GameObject>();

    /// <summary>
    /// A hole of world radius _Radius at _Center, parented to the planet.
    /// </summary>
    public GameObject MakeHole(Vector3 _Center, float _Radius)
    {
        m_Holes.RemoveAll(hole => hole == null);
        GameObject hole = Instantiate(m_HolePrefab, new Vector3(_Center.x, _Center.y, 0f), Quaternion.identity);
        hole.transform.localScale = Vector3.one * (_Radius / m_HolePrefab.GetComponent<CircleCollider2D>().radius);
        hole.transform.SetParent(MonoSingleton<MapManager>.Instance.m_ParentPlanet);
        m_Holes.Add(hole);
        return hole;
    }

    public void Regenerate()
    {
        // Holes of an unloaded planet are gone with it.
        m_Holes.RemoveAll(hole => hole == null);
        if (m_Holes.Count > 0)
        {
            Destroy(m_Holes[0]);
            m_Holes.RemoveAt(0);
        }
    }
}
