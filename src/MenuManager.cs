/*
 * Picks the selected menu header. Start activates the first entry of m_MenuHeaders, so the list
 * must not be empty. SelectMenu and Reset only raise OnSelectMenu and leave the rest to the
 * headers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class MenuManager : MonoSingleton<MenuManager>, IDragHandler
{
    public List<MenuHeaderElement> m_MenuHeaders;
    public MenuHeaderElement m_ActualMenuHeaderElement;
    MenuHeaderElement m_MenuHeaderElementBuffer;

    public bool m_CanDragRect = true;

    void Start()
    {
        m_ActualMenuHeaderElement = m_MenuHeaders[0];
        m_ActualMenuHeaderElement.ActivateUI();
    }

    public void Reset()
    {
        SelectMenu(EtypeMenu.UPGRADE);
    }

    public void SelectMenu(EtypeMenu _Type)
    {
        Events.Instance.Raise(new OnSelectMenu() { m_Type = _Type});
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(!m_CanDragRect)
            return;

        // The last header in list order whose snap rect lies left of this transform wins. With
        // this object at x 500 and rects at 0, 400 and 800, the second header is chosen. If none
        // qualifies, the choice from an earlier drag stays.
        for (int i = 0; i < m_MenuHeaders.Count; i++)
        {
            if(transform.position.x > m_MenuHeaders[i].m_RectToSnap.position.x)
            {
                m_MenuHeaderElementBuffer = m_MenuHeaders[i];
            }
        }

        if(m_MenuHeaderElementBuffer != null)
        {
            // Only a header not already selected raises the selection, not every drag frame.
            if(!m_MenuHeaderElementBuffer.m_Active)
            {
                m_ActualMenuHeaderElement = m_MenuHeaderElementBuffer;
                m_ActualMenuHeaderElement.ActivateUI();
            }
        }
    }
}
