using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every weapon's data and hands each weapon button its own (paired by index).
/// </summary>
public class MissilesUIManager : MonoSingleton<MissilesUIManager>
{
    public List<MissileData> m_MissilesData;
    public List<MissileUIComponent> m_Buttons;
    public Sprite m_LockSprite;

    void Awake()
    {
        for (int i = 0; i < m_Buttons.Count; i++)
        {
            m_Buttons[i].Load(m_MissilesData[i]);
        }
    }

    void Start()
    {
        Events.Instance.Raise(new OnRetrieveMissileData());
    }
}
