using UnityEngine;

/// <summary>
/// A palette: UI colours plus the lists that backgrounds and ring patterns are picked from.
/// </summary>
[System.Serializable]
public class ColorLayer
{
    public Color m_SecondaryColor;
    public Color m_DarkestColor;
    public Color[] m_BackgroundColors;
    public Color[] m_PatternColors;

    public Color GetRandomBackgroundColor()
    {
        return m_BackgroundColors[Random.Range(0, m_BackgroundColors.Length)];
    }

    public Color GetRandomPatternColor()
    {
        return m_PatternColors[Random.Range(0, m_PatternColors.Length)];
    }
}
