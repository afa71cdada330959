/*
 * Shows one of two screens by setting one to full scale and the other to zero, and plays two
 * DOTween effects. Awake wires the end-of-galaxy button to NextGalaxy, hides the boss banner and
 * the flash, and opens on the game screen. Each planet load raises a popup typed BOSS or PLANET.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Switches the game and end-of-galaxy screens, plays the boss intro and the flash, and raises
/// the level popup on each planet load.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
    public const string COIN_TAG = "<sprite=0>";

    public Color m_MissileButtonLock;
    public Transform m_GameScreen;
    public Transform m_EndGalaxyScreen;
    public SetPlanetEndShader m_EndPlanet;
    public Button m_EndGalaxyButton;
    public Transform m_BossFight;
    public Image m_Flash;

    void Awake()
    {
        m_EndGalaxyButton.onClick.AddListener(NextGalaxy);
        m_BossFight.localScale = Vector3.zero;
        m_Flash.color = new Color(1, 1, 1, 0);
        SetGameScreen();
    }

    void OnEnable()
    {
        Events.Instance.AddListener<OnLoadPlanet>(HandleOnLoadPlanet);
    }

    void OnDisable()
    {
        Events.Instance.RemoveListener<OnLoadPlanet>(HandleOnLoadPlanet);
    }

    void HandleOnLoadPlanet(OnLoadPlanet e)
    {
        // Only a new planet of type Boss gives BOSS; any other planet, and a null one, gives
        // PLANET.
        Events.Instance.Raise(new OnDisplayPopup() { m_Type = e._NewPlanet is Boss ? ETypePlanet.BOSS : ETypePlanet.PLANET });
    }

    public void SetGameScreen()
    {
        m_EndGalaxyScreen.localScale = Vector3.zero;
        m_GameScreen.localScale = Vector3.one;
    }

    public void SetEndGalaxyScreen()
    {
        m_GameScreen.localScale = Vector3.zero;
        m_EndGalaxyScreen.localScale = Vector3.one;
        // GetActualColorLayer picks a random palette if none is set, for example after an unload
        // has cleared it.
        m_EndPlanet.SetColor(MapManager.Instance.GetActualColorLayer().m_SecondaryColor);
    }

    void NextGalaxy()
    {
        SetGameScreen();
        MonoSingleton<GameManager>.Instance.StartGalaxy();
    }

    /// <summary>
    /// The boss banner grows in, stays a second, then shrinks away.
    /// </summary>
    public void LaunchBossFightAnim()
    {
        m_BossFight.localScale = Vector3.zero;
        // About 2.5 s in all: 0.5 s growing, 1 s of delay, then 0.5 s shrinking. Resetting the
        // scale first makes each call start from hidden.
        m_BossFight.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad).OnComplete(() => m_BossFight.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InQuad).SetDelay(1));
    }

    public void DoFlash()
    {
        m_Flash.color = new Color(1, 1, 1, 0);
        // Two Yoyo loops of 0.1 s take the alpha from 0 up to 1 and back to 0, about 0.2 s in all.
        m_Flash.DOFade(1, 0.1f).SetLoops(2, LoopType.Yoyo);
    }
}
