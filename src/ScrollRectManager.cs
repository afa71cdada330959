using UnityEngine;

/// <summary>
/// Slides the menu content sideways so a tab's page sits at this viewport's position.
/// </summary>
public class ScrollRectManager : MonoSingleton<ScrollRectManager>
{
    public RectTransform m_Content;

    /// <summary>
    /// The target's pivot lands _Offset right of the viewport, so half its width shows it whole.
    /// </summary>
    public void SnapTo(RectTransform _Target, float _Offset)
    {
        m_Content.position += new Vector3(transform.position.x + _Offset - _Target.position.x, 0, 0);
    }
}
