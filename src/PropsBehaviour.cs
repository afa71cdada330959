using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places tinted props from its prefab list on the current planet's surface.
/// </summary>
public class PropsBehaviour : MonoBehaviour
{
    public List<GameObject> m_PropsPrefabs;

    public List<GameObject> CreatePropsObject(int _Count, Color _Color)
    {
        MapManager mapManager = MonoSingleton<MapManager>.Instance;
        // The outer ring's radius in planet space: ring collider radius at the maximum scale.
        float radius = mapManager.GetPlanetData().GetStandardPlanetLayer().GetComponent<CircleCollider2D>().radius * mapManager.GetMaxSize();
        List<GameObject> props = new List<GameObject>();

        for (int i = 0; i < _Count; i++)
        {
            GameObject prop = Instantiate(m_PropsPrefabs[Random.Range(0, m_PropsPrefabs.Count)]);
            Vector3 scale = prop.transform.localScale;
            prop.transform.SetParent(mapManager.m_ParentPlanet);
            prop.transform.localPosition = MathHelper.GetRandomPositionOnRadius(Vector3.zero, radius);
            prop.transform.localScale = scale;
            // Stands on the surface: up points away from the centre.
            prop.transform.rotation = MathHelper.Look2DCenter(-prop.transform.localPosition);
            prop.GetComponent<SpriteRenderer>().color = _Color;
            props.Add(prop);
        }
        return props;
    }
}
