/*
 * Shows the offline-earnings popup after saved data is retrieved and enough time has passed
 * offline, pricing the coin reward from that span through the incremental manager. The popup is
 * shown and hidden by scaling its transform, so the listeners added in OnEnable stay registered.
 * Collect pays the plain reward. CollectDouble plays a rewarded video and pays double only if it
 * was fully watched. Both then save the offline state and hide the popup. A cross-promo is
 * requested on showing, and its holder is scaled in or out by the result.
 */
using UnityEngine;

using TMPro;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Voodoo.Sauce.Internal.CrossPromo.Models;

public class OfflineEarningComponent : MonoBehaviour
{
    public TextMeshProUGUI m_RewardLabel;
    public Button m_CollectRVButton;
    System.Action<string> m_RVLoadedActionSuccess;
    System.Action<string> m_RVLoadedActionFail;
    System.Action<bool> m_RewardedVideoAction;
    IncrementalManager m_IncManager;
    public GameObject m_WhiteBackground;
    public Image m_BackgroundImage;
    public Image m_BackgroundBottomImage;
    public GameObject m_CrossPromoObject;

    System.Action<AssetModel> OnShowCrossPromoSuccess;
    System.Action OnShowCrossPromoFail;

    public TextMeshProUGUI m_CollectX2;

    void Awake()
    {
        m_IncManager = IncrementalManager.Instance;
        m_CollectRVButton.interactable = false;
        // This is the callback handed to ShowRewardedVideo in CollectDouble, and it routes the
        // watch result to CollectDoubleAfterRV.
        m_RewardedVideoAction += CollectDoubleAfterRV;
        transform.localScale = Vector3.zero;
        // These MoPub subscriptions are made in Awake and never removed.
        MoPubManager.OnRewardedVideoLoadedEvent += EnableRVButton;
        MoPubManager.OnRewardedVideoFailedEvent += DisableRVButton;
        OnShowCrossPromoSuccess += ShowCrossPromo;
        OnShowCrossPromoFail += HideCrossPromo;
    }

    void OnEnable ()
    {
        Events.Instance.AddListener<OnRetrieveData>(HandleOnRetrieveData);
        Events.Instance.AddListener<OnLoadUI>(HandleOnLoadUI);
    }

    void OnDisable ()
    {
        Events.Instance.RemoveListener<OnRetrieveData>(HandleOnRetrieveData);
        Events.Instance.RemoveListener<OnLoadUI>(HandleOnLoadUI);
    }

    void Start()
    {
        m_CollectX2.text = Localization.instance.GetTranslation("OfflineEarnings_Button") + " X2";
    }

    void EnableRVButton(string adUnitId)
    {
        m_CollectRVButton.interactable = true;
    }

    void DisableRVButton(string adUnitId, string str)
    {
        m_CollectRVButton.interactable = false;
    }

    void HandleOnLoadUI(OnLoadUI e)
    {
        m_RewardLabel.color = Color.white;
        m_BackgroundImage.color = e.m_ColorLayer.m_SecondaryColor;
        m_BackgroundBottomImage.color = e.m_ColorLayer.m_DarkestColor;
    }

    void HandleOnRetrieveData (OnRetrieveData e)
    {
        TimeSpan offlineTime = SaveGameManager.GetOfflineEarnings();
        // Hours are whole total hours, while minutes is only the minutes component, so 0h04m shows
        // nothing, 0h05m shows the popup and 1h02m shows it through the hours test.
        var hours = (int)offlineTime.TotalHours;
        var minutes = offlineTime.Minutes;
        if (hours >= 1 || minutes >= 5 )
        {
            LaunchRewardOffline();
        }        
    }

    void LaunchRewardOffline()
    {
        var rewardCash = GetReward();
        string rewardDescription = Localization.instance.GetTranslation("OfflineEarnings_Description");
        // Every capital X in the translated text is replaced by spacing, the coin tag and the
        // amount.
        rewardDescription = rewardDescription.Replace("X", "      " + UIManager.COIN_TAG + " " + rewardCash);
        m_RewardLabel.text = rewardDescription;
        transform.localScale = Vector3.one;
        GameManager.Instance.m_GameState = EGameState.EARNINGSCREEN;
        VoodooSauce.ShowCrossPromo(OnShowCrossPromoSuccess, OnShowCrossPromoFail);
        m_WhiteBackground.SetActive(true);
    }

    void ShowCrossPromo(AssetModel _AssetModel)
    {
        m_CrossPromoObject.transform.localScale = Vector3.one;
    }

    void HideCrossPromo()
    {
        m_CrossPromoObject.transform.localScale = Vector3.zero;
    }

    int GetReward()
    {
        TimeSpan offlineTime = SaveGameManager.GetOfflineEarnings();
        // Hours are capped at 24 and minutes is the 0–59 component, so 30h10m offline pays as 24
        // hours and 10 minutes.
        var hours = Mathf.Clamp(Mathf.FloorToInt((float)offlineTime.TotalHours), 0, 24);
        var minutes = Mathf.FloorToInt(offlineTime.Minutes);
        return m_IncManager.GetOfflineReward(hours, minutes);
    }

    public void Collect()
    {
        // The reward is computed again here from the current offline span, not taken from the
        // label text.
        GameManager.Instance.AddMoney(GetReward());
        SaveGameManager.SaveOfflineEarnings();
        Hide();
    }

    public void CollectDouble()
    {
        if (VoodooSauce.IsRewardedVideoAvailable())
        {
            // Blocks repeated taps while the video plays; a later loaded event turns the button
            // back on.
            m_CollectRVButton.interactable = false;
            VoodooSauce.ShowRewardedVideo(m_RewardedVideoAction);
        }
    }

    void CollectDoubleAfterRV(bool _WatchedAllRV)
    {
        // If the video was not watched to the end, nothing is paid and the popup stays open.
        if (_WatchedAllRV)
        {
            GameManager.Instance.AddMoney(GetReward() * 2);
            SaveGameManager.SaveOfflineEarnings();
            Hide();
        }
    }

    void Hide()
    {
        transform.localScale = Vector3.zero;
        UIManager.Instance.SetGameScreen();
        GameManager.Instance.m_GameState = EGameState.INGAME;
        VoodooSauce.HideCrossPromo();
        m_WhiteBackground.SetActive(false);
    }

}
