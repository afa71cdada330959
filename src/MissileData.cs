using UnityEngine;

/// <summary>
/// One weapon's settings: its prefab, icons, cooldown and how it unlocks.
/// </summary>
[System.Serializable]
public class MissileData
{
    public int m_ID;
    public float m_Timer;
    public GameObject m_MissilePrefab;
    public Sprite m_Icon;
    public Sprite m_WhiteIcon;
    public int m_UnlockLevel;
    public bool m_UnlockByPay;
    public bool m_Sub;
    public bool m_LookCenter;
}
