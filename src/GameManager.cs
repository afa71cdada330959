/*
 * Holds the player's progress and drives the planet-to-planet flow. Start reads five values from
 * SaveManager, opens the current planet through Galaxy and raises OnRetrieveData. When a planet is
 * about to be destroyed, it stops play, explodes all missiles, advances the planet level and
 * unloads the planet after a short delay. Every later OnLoadPlanet, and quitting, writes the same
 * five values back under the same keys.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Progress (money, levels, prestige) and the game's flow: start, planet destroyed, save.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public Galaxy m_Galaxy;
    public float m_UnloadDelay = 0.25f;

    [HideInInspector]
    public EGameState m_GameState = EGameState.INGAME;
    [HideInInspector]
    public bool m_isActive;
    [HideInInspector]
    public int m_Money;
    [HideInInspector]
    public int m_Prestige;
    [HideInInspector]
    public int m_GalaxyLevel = 1;
    [HideInInspector]
    public int m_PlanetLevel = 1;
    [HideInInspector]
    public int m_GalaxyEarn;

    public float SpeedMultiplier { get; set; } = 1f;
    public int TimeReducerMultiplier { get; set; } = 1;

    private void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same handler, so a disabled
        // manager gets no events.
        Events.Instance.AddListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroyed);
        Events.Instance.AddListener<OnLoadPlanet>(HandleOnLoadPlanet);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnPlanetWillDestroyedEvent>(HandleOnPlanetWillDestroyed);
        Events.Instance.RemoveListener<OnLoadPlanet>(HandleOnLoadPlanet);
    }

    private void Start()
    {
        SaveManager save = SaveManager.Instance;
        // Each field is read under the key that Save writes, with its current value passed along.
        m_Money = save.Get("Money", m_Money);
        m_Prestige = save.Get("Prestige", m_Prestige);
        m_GalaxyLevel = save.Get("GalaxyLevel", m_GalaxyLevel);
        m_PlanetLevel = save.Get("PlanetLevel", m_PlanetLevel);
        m_GalaxyEarn = save.Get("GalaxyEarn", m_GalaxyEarn);

        // The galaxy is opened before OnRetrieveData is raised, so listeners of that event run
        // after the planet setup has been started.
        StartGalaxy();
        Events.Instance.Raise(new OnRetrieveData());
    }

    /// <summary>
    /// Opens the current planet of the current galaxy (also the end-of-galaxy screen's button).
    /// </summary>
    public void StartGalaxy()
    {
        // Passes the current planet level and the galaxy's planet count; the scene's only
        // LevelData gives 3.
        m_Galaxy.Init(m_PlanetLevel, MonoSingleton<MapManager>.Instance.GetLevelData().m_NumberOfPlanets);
    }

    private void HandleOnPlanetWillDestroyed(OnPlanetWillDestroyedEvent e)
    {
        // The order matters: play stops and missiles are exploded first. The planet level is
        // raised before OnPlanetDestroyedEvent, so its listeners already see the next level.
        m_isActive = false;
        Events.Instance.Raise(new OnExplodeAllMissiles());
        m_PlanetLevel++;
        Events.Instance.Raise(new OnPlanetDestroyedEvent());
        StartCoroutine(UnloadPlanet());
    }

    private IEnumerator UnloadPlanet()
    {
        // Before Galaxy loads the next planet (0.5 s), which would also take the unload.
        yield return new WaitForSeconds(m_UnloadDelay);
        Events.Instance.Raise(new OnUnloadPlanet());
    }

    private void HandleOnLoadPlanet(OnLoadPlanet e)
    {
        // Progress is saved each time a planet loads, not only on quit.
        Save();
    }

    private void OnApplicationQuit()
    {
        Save();
        SaveGameManager.SaveOfflineEarnings();
    }

    private void Save()
    {
        SaveManager save = SaveManager.Instance;
        save.Set("Money", m_Money);
        save.Set("Prestige", m_Prestige);
        save.Set("GalaxyLevel", m_GalaxyLevel);
        save.Set("PlanetLevel", m_PlanetLevel);
        save.Set("GalaxyEarn", m_GalaxyEarn);
    }

    public void AddMoney(int _Amount)
    {
        // Every amount also counts toward the galaxy's earnings; a negative amount lowers both.
        m_Money += _Amount;
        m_GalaxyEarn += _Amount;
        Events.Instance.Raise(new OnMoneyChange { m_NewMoney = m_Money });
    }

    /// <summary>
    /// Planets reached over all galaxies: galaxy 2, planet 1, with 3 planets a galaxy gives 4.
    /// </summary>
    public int GetTotalLevel()
    {
        // With 3 planets a galaxy: galaxy 1, planet 3 gives 0 * 3 + 3 = 3; galaxy 3, planet 2
        // gives 2 * 3 + 2 = 8.
        return (m_GalaxyLevel - 1) * MonoSingleton<MapManager>.Instance.GetLevelData().m_NumberOfPlanets + m_PlanetLevel;
    }

    public float GetLevelMultiplier()
    {
        return MonoSingleton<MapManager>.Instance.GetLevelData().m_LevelMultiplier;
    }

    /// <summary>
    /// One prestige level more each 100 total levels.
    /// </summary>
    public void CheckPrestige()
    {
        // Prestige 0 needs total 100 and prestige 1 needs 200. One call raises it by one at most:
        // at total 250 with prestige 0 it takes two calls to reach 2.
        if (GetTotalLevel() >= 100 * (m_Prestige + 1))
        {
            m_Prestige++;
        }
    }
}
