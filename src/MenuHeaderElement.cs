/*
 * One tab header of a menu bar, kept in step with the other headers through the shared
 * OnSelectMenu event. A click activates this header by snapping the scroll view, tinting its
 * background tab, showing its button group and whitening its label, and then raises the event with
 * its m_TypeMenu. Every header handles that event: headers of another type fade out, and a
 * matching header that is inactive activates itself. OnLoadUI recolors the header according to
 * m_Active, and the listeners stay registered only between OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuHeaderElement : MonoBehaviour
{
    public EtypeMenu m_TypeMenu;
    TextMeshProUGUI m_Label;

    public bool m_Active = false;

    public RectTransform m_RectToSnap;
    public Image m_BackgroundTab;
    public GameObject m_FullTabButtons;

    public TextMeshProUGUI m_Text;

    RectTransform m_RectBuffer;
    
    public bool m_CanSnap = true;

    Color m_TransparentColor = new Color(0, 0, 0, 0);

    private void OnEnable()
    {
        m_RectBuffer = new RectTransform();
        Events.Instance.AddListener<OnSelectMenu>(HandleOnSelectMenu);
        Events.Instance.AddListener<OnLoadUI>(HandleOnLoadUI);
    }

    private void OnDisable()
    {
        Events.Instance.RemoveListener<OnSelectMenu>(HandleOnSelectMenu);
        Events.Instance.RemoveListener<OnLoadUI>(HandleOnLoadUI);
    }

    private void Awake()
    {
        // This needs a Button on this object and a TextMeshProUGUI among its children, and m_Label
        // is the first one found.
        GetComponent<Button>().onClick.AddListener(OnClick);

        m_Label = GetComponentInChildren<TextMeshProUGUI>();
        m_Label.color = Color.white;
    }

    void OnClick()
    {
        // Activating before raising leaves m_Active true, so this header's own handler skips a
        // second Activate and snap.
        Activate();
        Events.Instance.Raise(new OnSelectMenu() { m_Type = m_TypeMenu});
    }

    void Activate()
    {
        if(m_RectToSnap!=null)
        {
            m_RectBuffer = m_RectToSnap;

            // The snap offset is half the rect's width, for example 100 for a width of 200.
            if(m_CanSnap)
                ScrollRectManager.Instance.SnapTo(m_RectToSnap, m_RectToSnap.sizeDelta.x / 2);
        }

        if(m_BackgroundTab!=null)
            m_BackgroundTab.color = MapManager.Instance.GetActualColorLayer().m_SecondaryColor;

        m_Active = true;
        m_Label.color = Color.white;

        if(m_FullTabButtons != null)
            m_FullTabButtons.transform.localScale = Vector3.one;
    }

    public void ActivateUI()
    {
        m_Active = true;
        m_Label.color = Color.white;

        if(m_BackgroundTab!=null)
            m_BackgroundTab.color = MapManager.Instance.GetActualColorLayer().m_SecondaryColor;

        if(m_FullTabButtons != null)
            m_FullTabButtons.transform.localScale = Vector3.one;

        // Because m_Active is already true, the handler does not call Activate, so this path never
        // snaps the scroll view.
        Events.Instance.Raise(new OnSelectMenu() { m_Type = m_TypeMenu});
    }

    private void HandleOnSelectMenu(OnSelectMenu e)
    {
        if(e.m_Type != m_TypeMenu)
        {
            m_Active = false;
            m_Label.color = MapManager.Instance.GetActualColorLayer().m_SecondaryColor;

            if(m_BackgroundTab!=null)
                m_BackgroundTab.color = m_TransparentColor;

            if(m_FullTabButtons != null)
                m_FullTabButtons.transform.localScale = Vector3.zero;
        }
        else
        {
            if(m_Active == false)
            {
                if(m_FullTabButtons != null)
                    m_FullTabButtons.transform.localScale = Vector3.one;

                Activate();
            }
            
        }
    }

    private void HandleOnLoadUI(OnLoadUI e)
    {
        if(!m_Active)
            m_Label.color = e.m_ColorLayer.m_SecondaryColor;
        else
        {
            if(m_BackgroundTab)
                m_BackgroundTab.color = MapManager.Instance.GetActualColorLayer().m_SecondaryColor;
        }
    }
}
