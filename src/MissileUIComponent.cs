/*
 * Drives one missile launch button through a cooldown, for three unlock modes. A paid missile
 * depends on a saved purchase flag, a sub missile on the current subscription state, and any other
 * missile on the total level reaching m_UnlockLevel. Load must set the data first, and then events
 * rebuild the lock visuals and start or stop the cooldown. The Timer coroutine counts up from the
 * elapsed seconds that SaveGameManager returns, fills m_FillTimer, shows the remaining time and
 * finally calls Activate. LaunchMissile locks the button, restarts the count at 0, saves the
 * ability and drops the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class MissileUIComponent : MonoBehaviour
{
    public TextMeshProUGUI m_CountDown;
    public float m_Timer = 0f;
    public Image m_Icon;
    public Image m_WhiteIcon;
    public Image m_ActiveBackground;
    public Image m_FillTimer;
    public Image m_BackgroundTimer;
    public Button m_Button;

    Coroutine m_timerCo;

    public GameObject m_Prefab;
    public MissileData m_MissileData;

    bool m_HasRetrieveMissile = false;
    bool m_HasRetrieveSave = false;

    private void Awake()
    {
        Deactivate();

        m_Button.onClick.AddListener(LaunchMissile);
    }

    private void OnEnable()
    {
        Events.Instance.AddListener<OnLoadUI>(HandleOnLoadUI);
        Events.Instance.AddListener<OnLoadPlanet>(HandleOnPlanetLoad);
        Events.Instance.AddListener<OnRetrieveData>(HandleOnRetrieveData);
        Events.Instance.AddListener<OnNewMissilePayed>(HandleOnNewMissilePayed);
        Events.Instance.AddListener<OnRetrieveMissileData>(HandleOnRetrieveMissileData);
        Events.Instance.AddListener<OnSubPayed>(HandleOnSubPayed);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnLoadUI>(HandleOnLoadUI);
        Events.Instance.RemoveListener<OnLoadPlanet>(HandleOnPlanetLoad);
        Events.Instance.RemoveListener<OnRetrieveData>(HandleOnRetrieveData);
        Events.Instance.RemoveListener<OnNewMissilePayed>(HandleOnNewMissilePayed);
        Events.Instance.RemoveListener<OnRetrieveMissileData>(HandleOnRetrieveMissileData);
        Events.Instance.RemoveListener<OnSubPayed>(HandleOnSubPayed);
    }

    private void HandleOnRetrieveMissileData(OnRetrieveMissileData e)
    {
        m_HasRetrieveMissile = true;
        
        UpdaterAfterRetrieve();
    }

    private void HandleOnRetrieveData(OnRetrieveData e)
    {
        m_HasRetrieveSave = true;

        UpdaterAfterRetrieve();
    }

    /// <summary>
    /// This runs after either retrieve event, so the button is rebuilt each time a source of saved
    /// data arrives.
    /// </summary>
    private void UpdaterAfterRetrieve()
    {
        m_WhiteIcon.color = MapManager.Instance.GetActualColorLayer().m_DarkestColor;
        m_BackgroundTimer.color = MapManager.Instance.GetActualColorLayer().m_DarkestColor;
        LoadInfoUI();

        // Paid and sub missiles start a cooldown only once bought or subscribed, and they return
        // early. Level missiles are first disabled and get a timer only when unlocked, and the end
        // of that timer enables them again.
        if(m_MissileData.m_UnlockByPay)
        {
            if(SaveGameManager.GetPayedMissile(m_MissileData.m_ID))
                LoadTimer();
            return;
        }

        if(m_MissileData.m_Sub)
        {
            if(SubManager.Instance.GetActualSubState())
                LoadTimer();

            return;
        }

        Deactivate();

        if(GameManager.Instance.GetTotalLevel() >= m_MissileData.m_UnlockLevel)
        {
            LoadTimer();
        }
    }

    private void HandleOnLoadUI(OnLoadUI e)
    {
        m_WhiteIcon.color = e.m_ColorLayer.m_DarkestColor;
        m_BackgroundTimer.color = e.m_ColorLayer.m_DarkestColor;
        LoadInfoUI();
    }

    void LoadInfoUI()
    {
        // The level-lock block below runs for every mode, and the pay and sub checks after it may
        // overwrite its text, icon and background.
        m_Prefab = m_MissileData.m_MissilePrefab;
        m_Icon.sprite = m_MissileData.m_Icon;
        m_WhiteIcon.sprite = m_MissileData.m_WhiteIcon;

        //Already unlocked by level
        if(GameManager.Instance.GetTotalLevel() >= m_MissileData.m_UnlockLevel && !m_MissileData.m_UnlockByPay)
        {
            m_ActiveBackground.color = Color.white;
        }

        //Locked by level
        if(GameManager.Instance.GetTotalLevel() < m_MissileData.m_UnlockLevel)
        {
            m_CountDown.color = Color.black;
            m_ActiveBackground.gameObject.SetActive(true);
            m_ActiveBackground.color = UIManager.Instance.m_MissileButtonLock;
            m_Icon.sprite = MissilesUIManager.Instance.m_LockSprite;
            m_WhiteIcon.color = new Color(0, 0, 0, 0);
            m_CountDown.text = Localization.instance.GetTranslation("UI_Planet") + " " + m_MissileData.m_UnlockLevel.ToString();
            Deactivate();
        }

        if(m_MissileData.m_UnlockByPay)
        {
            CheckPayMissiles();
            return;
        }
        
        if(m_MissileData.m_Sub)
        {
            CheckSubMissile();
            return;
        }
    }

    private void HandleOnPlanetLoad(OnLoadPlanet e)
    {
        // On each planet load, only the check for this missile's mode runs.
        if(m_MissileData.m_UnlockByPay)
        {
            CheckPayMissiles();
            return;
        }

        if(m_MissileData.m_Sub)
        {
            CheckSubMissile();
            return;
        }    

        CheckNewUnlock();
    }

    private void HandleOnNewMissilePayed(OnNewMissilePayed e)
    {
        if(m_MissileData.m_ID == e.m_IDPayed)
            CheckPayMissiles(true);      
    }

    private void HandleOnSubPayed(OnSubPayed e)
    {
        // The event's _PayNow decides whether the button becomes ready at once.
        CheckSubMissile(e._PayNow);
    }

    public void Load(MissileData _MissileData)
    {
        m_MissileData = _MissileData;
        // Every handler reads m_MissileData, so Load has to run before any of them. m_Timer holds
        // the full cooldown in seconds before the reducer is applied.
        m_Timer = m_MissileData.m_Timer;

    }

    void CheckPayMissiles(bool payNow = false)
    {
        if(!m_MissileData.m_UnlockByPay)
            return;
            
        if(!SaveGameManager.GetPayedMissile(m_MissileData.m_ID))
        {
            if(m_timerCo!=null)
            {
                StopCoroutine(m_timerCo);
            }

            m_FillTimer.fillAmount = 1;

            m_ActiveBackground.gameObject.SetActive(true);
            m_ActiveBackground.color = UIManager.Instance.m_MissileButtonLock;
            m_Icon.sprite = MissilesUIManager.Instance.m_LockSprite;
            m_WhiteIcon.color = new Color(0, 0, 0, 0);
            m_CountDown.text = Localization.instance.GetTranslation("UI_Shop");
            Deactivate();
        }
        else
        {
            LoadTimer();

            m_Icon.sprite = m_MissileData.m_Icon;

            m_ActiveBackground.color = Color.white;

            // Activate stops the coroutine that LoadTimer just started and sets the fill to 1, so
            // a fresh purchase is usable right away instead of waiting out the cooldown.
            if(payNow)
            {
                m_CountDown.text = Localization.instance.GetTranslation("UI_Ready");
                m_CountDown.color = Color.white;
                m_Icon.sprite = m_MissileData.m_Icon;
                m_ActiveBackground.color = Color.white;
                Activate();
            }

        }
    }

    void CheckSubMissile(bool payNow = false)
    {
        if(!m_MissileData.m_Sub)
            return;
            
        if(!SubManager.Instance.GetActualSubState())
        {
            if(m_timerCo!=null)
            {
                StopCoroutine(m_timerCo);
            }

            m_FillTimer.fillAmount = 1;

            m_ActiveBackground.gameObject.SetActive(true);
            m_ActiveBackground.color = UIManager.Instance.m_MissileButtonLock;
            m_Icon.sprite = MissilesUIManager.Instance.m_LockSprite;
            m_WhiteIcon.color = new Color(0, 0, 0, 0);
            m_CountDown.text = Localization.instance.GetTranslation("UI_Elite");
            Deactivate();
        }
        else
        {
            LoadTimer();

            m_Icon.sprite = m_MissileData.m_Icon;

            m_ActiveBackground.color = Color.white;

            // As with paid missiles, a new subscription skips the running cooldown.
            if(payNow)
            {
                m_CountDown.text = Localization.instance.GetTranslation("UI_Ready");
                m_CountDown.color = Color.white;
                m_Icon.sprite = m_MissileData.m_Icon;
                m_ActiveBackground.color = Color.white;
                Activate();
            }

        }
    }

    void CheckNewUnlock()
    {
        if(m_MissileData.m_UnlockByPay || m_MissileData.m_Sub)
            return;

        //Locked
        if(GameManager.Instance.GetTotalLevel() < m_MissileData.m_UnlockLevel)
        {
            if(m_timerCo!=null)
            {
                StopCoroutine(m_timerCo);
            }

            m_FillTimer.fillAmount = 1;

            m_ActiveBackground.gameObject.SetActive(true);
            m_ActiveBackground.color = UIManager.Instance.m_MissileButtonLock;
            m_Icon.sprite = MissilesUIManager.Instance.m_LockSprite;
            m_WhiteIcon.color = new Color(0, 0, 0, 0);
            m_CountDown.text = Localization.instance.GetTranslation("UI_Planet") + " " + m_MissileData.m_UnlockLevel.ToString();
            Deactivate();
        }
        //Just Unlocked
        else if(GameManager.Instance.GetTotalLevel() == m_MissileData.m_UnlockLevel)
        {
            m_CountDown.text = Localization.instance.GetTranslation("UI_Ready");
            m_CountDown.color = Color.white;
            Activate();
        }
    }

    public void LoadTimer()
    {
        // The saved value acts as seconds already elapsed of the cooldown. LaunchCoroutine raises
        // a negative value to 0, and a value past the cooldown skips the loop and shows ready at
        // once.
        LaunchCoroutine((float)SaveGameManager.GetAbility(m_MissileData.m_ID).TotalSeconds);
    }

    public void LaunchMissile()
    {
        // While GameManager is inactive the click does nothing. Otherwise the button stays locked
        // until the new cooldown ends.
        if(!GameManager.Instance.m_isActive)
            return;
            
        Deactivate();
        LaunchCoroutine(0);
        SaveGameManager.SaveAbility(m_MissileData.m_ID);
        SpawnManager.Instance.DropBomb(m_Prefab, m_MissileData.m_LookCenter);
    }

    void Activate()
    {
        m_Button.interactable = true;
        m_ActiveBackground.gameObject.SetActive(true);
        if(m_timerCo!=null)
        {
            StopCoroutine(m_timerCo);
            m_timerCo = null;
        }
            
        m_FillTimer.fillAmount = 1;
    }

    void Deactivate()
    {
        // Deactivate leaves the timer running, so a countdown still updates the fill and later
        // calls Activate.
        m_Button.interactable = false;
        m_ActiveBackground.gameObject.SetActive(false);
    }

    void LaunchCoroutine(float _TimeDone)
    {
        // A negative start would count from before zero, so it is raised to 0.
        if(_TimeDone < 0)
            _TimeDone = 0;

        // Any running countdown stops first, so only one Timer drives m_FillTimer and m_CountDown
        // at a time.
        if(m_timerCo!=null)
        {
            StopCoroutine(m_timerCo);
            m_timerCo = null;
        }

        m_timerCo = StartCoroutine(Timer(_TimeDone));
    }

    public IEnumerator Timer(float _Time)
    {
        m_CountDown.color = Color.black;
        float time = _Time;
        int reducer = GameManager.Instance.TimeReducerMultiplier;

        // The effective cooldown is m_Timer divided by TimeReducerMultiplier, and that value is
        // read every frame. With m_Timer 3600, a multiplier of 2 and a start of 600, the label
        // shows 0:20:00 and the fill is 600/1800, about 0.33.
        while (time < m_Timer / GameManager.Instance.TimeReducerMultiplier)
        {
            // (int)m_Timer divided by the multiplier is integer division, so 3601 with a
            // multiplier of 2 gives 1800 seconds left at a start of 0.
            m_CountDown.text = ToTime((int)m_Timer / GameManager.Instance.TimeReducerMultiplier - (int)time);

            time += Time.deltaTime;
            float percent = time / (m_Timer / GameManager.Instance.TimeReducerMultiplier);
            m_FillTimer.fillAmount = percent;

            yield return null;
        }

        m_CountDown.text = Localization.instance.GetTranslation("UI_Ready");
        m_CountDown.color = Color.white;
        Activate();
    }

    string ToTime(double _Seconds)
    {
       // Hours come from TotalHours, so they do not wrap at a day. 3725 seconds gives 1:02:05, and
       // 90000 gives 25:00:00.
       TimeSpan t = TimeSpan.FromSeconds(_Seconds);
       return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
    }
}
