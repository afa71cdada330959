/*
 * Abstract base for a planet object that sets itself up from MapManager data and destroys itself
 * when told to unload. Init reads the planet and level data, sets the background colour and grows
 * the parent from zero to full scale. It then sizes the camera to the map. When the grow tween
 * ends it sets GameManager.m_isActive, so play starts only once the planet is fully shown.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class Planet : MonoBehaviour {


    [HideInInspector]
    //DataReferences
    public PlanetData m_PlanetData;
    protected LevelData m_LevelData;


    //Planet Gameplay

    [HideInInspector]
    public ColorLayer m_LayerColors;
    [HideInInspector]
    public bool m_HasCustomBackground;

    private void OnEnable()
    {
        // The subscription lasts only while the object is enabled, so a disabled planet ignores
        // unload events.
        Events.Instance.AddListener<OnUnloadPlanet>(HandleOnUnLoadPlanet);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnUnloadPlanet>(HandleOnUnLoadPlanet);
    }

    public virtual void Init()
    {
        //Get Data
        m_PlanetData = MonoSingleton<MapManager>.Instance.GetPlanetData();
        m_LevelData = MonoSingleton<MapManager>.Instance.GetLevelData();

        SetBackgroundColor();
        //Tween Scale
        transform.parent.localScale = Vector3.zero;
        transform.parent.DOScale(Vector3.one, 1f).SetEase(Ease.OutExpo).OnComplete(AnimGenerationComplete);
        MonoSingleton<CameraManager>.Instance.FixSize(MonoSingleton<MapManager>.Instance.GetMaxSize());
        MonoSingleton<MapManager>.Instance.UpdateSize();

    }

   

    public virtual void SetBackgroundColor()
    {
        MonoSingleton<BackgroundManager>.Instance.UpdateBackgroundColor(m_LayerColors);
    }
    private void AnimGenerationComplete()
    {

        // Set only here, so play stays inactive until the grow animation finishes.
        MonoSingleton<GameManager>.Instance.m_isActive = true;

    }


    /// <summary>
    /// Subclasses return a damage factor for an explosion at the given position.
    /// </summary>
    public abstract float GetExplosionLayer(Vector3 _PosExplosion);

    private void HandleOnUnLoadPlanet(OnUnloadPlanet e)
    {
        // The component's own object is destroyed; its parent, which the tween scales, is not.
        Destroy(gameObject);
    }
}
