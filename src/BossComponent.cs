using UnityEngine;

/// <summary>
/// A galaxy's boss: its prefab and, optionally, its own background palette.
/// </summary>
[System.Serializable]
public class BossComponent
{
    public GameObject m_PrefabBoss;
    public bool m_HasBackgroundColor;
    public ColorLayer m_ColorLayer;
}
