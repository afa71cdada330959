/*
 * Steps the player through the planets of one galaxy and then ends it. Init sets the current index
 * and the planet count, then loads a planet. Each planet-destroyed event advances the index,
 * showing an interstitial ad first unless the destroyed planet was the last. ResetPlanet then
 * loads a normal planet, loads the boss when the index equals the count, or shows the end screen
 * once the index passes the count. Each loaded planet is registered with MapManager and gets one
 * orbiting ship per prestige level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Galaxy : MonoBehaviour
{
    public int m_ActualPlanet = 1;
    private int m_NumberOfPlanets;

    /// <summary>
    /// Static, so it is shared by all instances. Awake adds to it and OnDestroy removes, so every
    /// live Galaxy runs when the ad completes.
    /// </summary>
    public static System.Action MyInterstitialCompleteCallback = null;
    private void Awake()
    {
        // This is subscribed in Awake rather than OnEnable, so the ad completion still reaches a
        // disabled Galaxy until it is destroyed.
        MyInterstitialCompleteCallback += CheckAndResetPlanet;
    }

    private void OnDestroy()
    {
        MyInterstitialCompleteCallback -= CheckAndResetPlanet;
    }

    private void OnEnable()
    {
        Events.Instance.AddListener<OnPlanetDestroyedEvent>(HandleOnPlanetDestroyed);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnPlanetDestroyedEvent>(HandleOnPlanetDestroyed);
    }

    public void Init(int _ActualPlanet, int _NumberPlanets)
    {
        m_ActualPlanet = _ActualPlanet;
        m_NumberOfPlanets = _NumberPlanets;
        ResetPlanet();
    }
    
    private void HandleOnPlanetDestroyed(OnPlanetDestroyedEvent e)
    {
        // Worked example with 5 planets: destroying planets 1 to 4 shows an ad after 0.5 s, and
        // the ad's completion advances the index. Destroying planet 5, the boss, advances straight
        // to 6, which ResetPlanet turns into the end screen.
        if (m_ActualPlanet < m_NumberOfPlanets)
        {
            StartCoroutine(ShowInterstitialWithDelay(0.5f));
        }
        else
        {
            CheckAndResetPlanet();
        }
    }

    private void CheckAndResetPlanet()
    {
        // The guard stops the index at count + 1, so a further call after the galaxy has ended
        // changes nothing.
        if(m_ActualPlanet <= m_NumberOfPlanets)
        {
            m_ActualPlanet++;
            MonoSingleton<GameManager>.Instance.CheckPrestige();
            ResetPlanet();
        }
    }

    private IEnumerator ShowInterstitialWithDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        VoodooSauce.ShowInterstitial(MyInterstitialCompleteCallback);
    }

    public void ResetPlanet()
    {
        if (m_ActualPlanet == m_NumberOfPlanets)
        {
            MonoSingleton<UIManager>.Instance.LaunchBossFightAnim();
            StartCoroutine(LaunchBoss());
        }
        else if(m_ActualPlanet < m_NumberOfPlanets)
        {
            LoadPlanet(ETypePlanet.NORMAL);
        }
        else
        {
            // Past the last planet, the galaxy level advances and the planet level and galaxy
            // earnings restart.
            MonoSingleton<UIManager>.Instance.SetEndGalaxyScreen();
            MonoSingleton<GameManager>.Instance.m_GalaxyLevel++;
            MonoSingleton<GameManager>.Instance.m_PlanetLevel = 1;
            MonoSingleton<GameManager>.Instance.m_GalaxyEarn = 0;
        }
    }

    private IEnumerator LaunchBoss()
    {
        yield return new WaitForSeconds(1f);
        LoadPlanet(ETypePlanet.BOSS);
    }

    private void LoadPlanet(ETypePlanet _TypePlanet)
    {
        GameObject _Planet = null;
        
        switch (_TypePlanet)
        {
            case ETypePlanet.NORMAL:
                _Planet = Instantiate(MonoSingleton<MapManager>.Instance.GetLevelData().GetPlanet(), Vector3.zero, Quaternion.identity);
                break;
            case  ETypePlanet.BOSS:
                BossComponent _BossData = MonoSingleton<MapManager>.Instance.GetBoss();
                _Planet = Instantiate(_BossData.m_PrefabBoss, Vector3.zero, Quaternion.identity);
                // The BossComponent is assigned before Init is called, since
                // Boss.SetBackgroundColor reads it.
                _Planet.GetComponent<Boss>().m_Component = _BossData;
                break;
            default:
                break;
        }
        _Planet.transform.SetParent(MonoSingleton<MapManager>.Instance.m_ParentMap);
        Planet _PlanetComponent = _Planet.GetComponent<Planet>();
        _PlanetComponent.m_LayerColors = MonoSingleton<MapManager>.Instance.GetActualColorLayer();
        MonoSingleton<MapManager>.Instance.m_Planet = _PlanetComponent;
        // CreatePrestigeShip parents each ship under m_ParentPlanet, so this assignment has to
        // come before the loop below.
        MonoSingleton<MapManager>.Instance.m_ParentPlanet = _PlanetComponent.transform;
        _PlanetComponent.Init();

        for (int i= 0; i < MonoSingleton<GameManager>.Instance.m_Prestige; i++)
        {
            CreatePrestigeShip();
        }

        Events.Instance.Raise(new OnLoadPlanet
        {
            _NewPlanet = _PlanetComponent
        });

        // The state is forced to INGAME except during the tutorial or the earnings screen, which
        // keep their own state.
        if ((MonoSingleton<GameManager>.Instance.m_GameState != EGameState.TUTORIAL)
            && (MonoSingleton<GameManager>.Instance.m_GameState != EGameState.EARNINGSCREEN))
        {
            MonoSingleton<GameManager>.Instance.m_GameState = EGameState.INGAME;
        }
    }

    private void CreatePrestigeShip()
    {
        GameObject _Ship = Instantiate(MonoSingleton<MapManager>.Instance.GetLevelData().m_ShipPrestige);
        _Ship.transform.SetParent(MonoSingleton<MapManager>.Instance.m_ParentPlanet);
        // Ships sit on a circle whose radius is maxSize × 5 plus a random 1.25 to 2.5 times the
        // relative size. With both sizes at 1 that is between 6.25 and 7.5 units. After placement,
        // z is pinned to -1 and the ship is rotated with Look2DCenter from its local position.
        _Ship.transform.localPosition = MathHelper.GetRandomPositionOnRadius(Vector3.zero, (MonoSingleton<MapManager>.Instance.GetMaxSize() * 5) + (MathHelper.GetRelativeSizeMultiplier() * Random.Range(1.25f, 2.5f)));
        _Ship.transform.localPosition = new Vector3(_Ship.transform.localPosition.x, _Ship.transform.localPosition.y, -1f);
        _Ship.transform.localScale = Vector3.one * MathHelper.GetRelativeSizeMultiplier();
        _Ship.transform.rotation = MathHelper.Look2DCenter(_Ship.transform.localPosition);
    }
}
