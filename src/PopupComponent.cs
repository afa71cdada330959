/*
 * Shows a level banner on each OnDisplayPopup event, reading PLANET with the total level or BOSS,
 * plus a new-weapon icon when a missile unlocks at that level, then grows it in and shrinks it
 * away on a timed tween.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
public class PopupComponent : MonoBehaviour {

    public TextMeshProUGUI m_LevelLabel;
    public TextMeshProUGUI m_NewWeapon;
    
    public Image m_NewWeaponImage;
    public GameObject m_ParentIcon;
    

    // Use this for initialization
    void Start () {
        transform.localScale = Vector3.zero;
        
    }
	
	void OnEnable ()
    {
        Events.Instance.AddListener<OnDisplayPopup>(HandleOnDisplayPopup);
    }

    void OnDisable ()
    {
        Events.Instance.RemoveListener<OnDisplayPopup>(HandleOnDisplayPopup);
    }

    void HandleOnDisplayPopup (OnDisplayPopup e)
    {
        // Kills any tween left from an earlier popup so the new sequence starts from zero scale.
        transform.DOKill();
        transform.localScale = Vector3.zero;

        if(e.m_Type == ETypePlanet.PLANET)
        {
            m_LevelLabel.text = "PLANET " + GameManager.Instance.GetTotalLevel().ToString();
        }
        
        else
        {
            m_LevelLabel.text = "BOSS" ;
        }

        m_NewWeapon.gameObject.SetActive(false);
        m_ParentIcon.gameObject.SetActive(false);

        foreach (MissileData missile in MissilesUIManager.Instance.m_MissilesData)
	    {
	        // If several missiles unlock at this level, the last one's icon is shown.
	        if(missile.m_UnlockLevel == GameManager.Instance.GetTotalLevel())
            {
                m_NewWeapon.gameObject.SetActive(true);
                m_ParentIcon.gameObject.SetActive(true);
                m_NewWeaponImage.sprite = missile.m_Icon;
            }
	    }
        
        // Waits 1s, grows over 0.5s, then Hide waits 1.5s and shrinks over 0.5s, about 3.5s in
        // all.
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad).SetDelay(1).OnComplete(Hide);
        
    }


    void Hide()
    {
        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InQuad).SetDelay(1.5f);        
    }
    
}
