/*
 * Builds a planet as rings of layer prefabs growing outward from a scale of 0.25. Init takes the
 * prop behaviour and colour sets from MapManager, picks a secondary colour set and starts a run of
 * three small rings. GeneratePlanet then adds rings, each wider than the last by a random small or
 * big step, until the map's maximum size is passed. A final ring is placed at exactly that size,
 * and props are added after. While enabled it listens for the planet-destroyed event and then
 * shows the hole animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerLayerInfo
{
    public int m_Layer;
    public float m_Scale;
    public Layer m_SpriteLayer;
    public bool m_IsCenter;
    public ETypeLayer m_TypeLayer;
}


public class PlanetDesign : MonoBehaviour
{


    public Planet m_Planet;

    public GameObject m_HoleEndAnim;

    public Color m_ColorAtCenter;

    public ColorLayer m_SecondaryColorLayer;

    [HideInInspector]
    public int m_NumberOfLayers;


    [HideInInspector]
    public List<PlanetLayer> m_PlanetLayers = new List<PlanetLayer>();

    [HideInInspector]
    public List<GameObject> m_PlanetLayersObject = new List<GameObject>();

    private List<GameObject> m_Props = new List<GameObject>();

    private PropsBehaviour m_PropBehaviour;
    private ColorLayer[] m_LayerColors;
    private ColorLayer m_LastColorLayer;


    private int m_smallInARow;

    private void OnEnable()
    {
        Events.Instance.AddListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroy);
        Events.Instance.AddListener<OnPlanetDestroyedEvent>(HandleOnPlanetDestroyed);
    }


    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroy);
        Events.Instance.RemoveListener<OnPlanetDestroyedEvent>(HandleOnPlanetDestroyed);
    }

    private void HandleOnPlanetWillDestroy(OnPlanetWillDestroyedEvent e)
    {
    }

    private void HandleOnPlanetDestroyed(OnPlanetDestroyedEvent e)
    {

        Debug.Log("GOT DESTROYED");
        // The hole object starts at zero scale when shown, so anything that grows it starts from
        // nothing.
        m_HoleEndAnim.transform.localScale = Vector3.zero;
        m_HoleEndAnim.gameObject.SetActive(true);
    }


    public void Init(bool _IsBoss = false)
    {
        m_PropBehaviour = MonoSingleton<MapManager>.Instance.GetPropsBehaviour();
        m_LayerColors = MonoSingleton<MapManager>.Instance.GetColorLayers();

        m_HoleEndAnim.gameObject.SetActive(false);


        m_LastColorLayer = m_LayerColors[Random.Range(0, m_LayerColors.Length)];
        m_SecondaryColorLayer = GetSecondaryColorLayer();

        // Makes the first three ring steps small ones before the first big step.
        m_smallInARow = 3;
        // The layer count is the planet's own count plus the galaxy level, and it sets each ring's
        // layer number below.
        GeneratePlanet(m_Planet.m_PlanetData.GetNumberOfLayers() + MonoSingleton<GameManager>.Instance.m_GalaxyLevel, _IsBoss);
    }


    public void GeneratePlanet(int _NumberOfLayers, bool _IsBoss)
    {
        m_NumberOfLayers = _NumberOfLayers;

        int counter = 0;
        float actualScale = 0.25f;

        // Example with max 2 and steps of 0.5: rings are made at 0.25, 0.75, 1.25 and 1.75, and
        // the scale then reaches 2.25 and stops the loop. Step sizes must be positive or the loop
        // never ends.
        while (actualScale <= MonoSingleton<MapManager>.Instance.GetMaxSize())
        {
            actualScale = CreateLayer(actualScale, counter);
            counter++;
        }

        // This ring always sits at the maximum size and is flagged as last, so it takes the
        // darkest colour.
        CreateLayer(MonoSingleton<MapManager>.Instance.GetMaxSize(), counter, true);

        CreateProps(m_Planet.m_PlanetData.GetNumberOfProps());
    }

    private float CreateLayer(float _Scale, int counter, bool _LastLayer = false)
    {
        GameObject standardPlanetLayerItem = m_Planet.m_PlanetData.GetStandardPlanetLayer();

        GameObject actualLayer = Instantiate(standardPlanetLayerItem, Vector3.zero, Quaternion.identity);
        PlanetLayer planetLayerScript = actualLayer.GetComponent<PlanetLayer>();
        planetLayerScript.m_IsBoss = false;

        // Parenting must come before Init, because PlanetLayer.Init finds its planet with
        // GetComponentInParent.
        planetLayerScript.transform.SetParent(transform);

        PlayerLayerInfo layerInfo = new PlayerLayerInfo();
        float actualSize = 0f;
        if (m_smallInARow > 0)
        {
            actualSize = m_Planet.m_PlanetData.GetRandomSmallSize();
            // With a run of 3, rings 0, 1 and 2 get small steps and ring 3 gets a big one. The run
            // is then reset from planet data.
            m_smallInARow -= 1;
        }
        else
        {
            actualSize = m_Planet.m_PlanetData.GetRandomBigSize();
            m_smallInARow = m_Planet.m_PlanetData.GetSmallLayerInARow();
        }

       
        layerInfo.m_IsCenter = counter == 0;


        // The centre gets the highest number, and each ring outward is one less. If more rings are
        // made than m_NumberOfLayers, the number reaches zero or goes below it.
        layerInfo.m_Layer = m_NumberOfLayers - counter;
        layerInfo.m_Scale = _Scale;

        planetLayerScript.Init(layerInfo, _LastLayer);
        m_PlanetLayers.Add(planetLayerScript);
        m_PlanetLayersObject.Add(actualLayer);

        // The returned scale is where the next ring goes, not this ring's own scale.
        _Scale += actualSize;
        return _Scale;

    }

    public ColorLayer GetSecondaryColorLayer()
    {
        // The list is copied so that removing the current colour set leaves MapManager's array
        // unchanged. The result therefore differs from the current set, which needs at least two
        // entries to exist.
        List<ColorLayer> availableLayers = MonoSingleton<MapManager>.Instance.m_LayerColors.ToList();
        availableLayers.Remove(MonoSingleton<MapManager>.Instance.GetActualColorLayer());
        return availableLayers[Random.Range(0, availableLayers.Count)];
    }

    public void CreateProps(int numberOfProps)
    {
        m_Props = m_PropBehaviour.CreatePropsObject(numberOfProps, MonoSingleton<MapManager>.Instance.GetActualColorLayer().m_DarkestColor);
    }

    /// <summary>
    /// Destroys every ring, empties both lists and then destroys the parent object that holds the
    /// planet.
    /// </summary>
    void DestroyPlanet()
    {
        for (int i = 0; i < m_PlanetLayers.Count; i++)
        {
            Destroy(m_PlanetLayers[i].gameObject);
        }
        m_PlanetLayers.Clear();

        for (int i = 0; i < m_PlanetLayersObject.Count; i++)
        {
            Destroy(m_PlanetLayersObject[i]);
        }
        m_PlanetLayersObject.Clear();

        Destroy(transform.parent.gameObject);

    }
}
