using UnityEngine;

/// <summary>
/// Sets the camera's background colour, and recolours the UI with a planet's palette.
/// </summary>
public class BackgroundManager : MonoSingleton<BackgroundManager>
{
    public void UpdateBackgroundColor(Color _Color)
    {
        Camera.main.backgroundColor = _Color;
    }

    public void UpdateBackgroundColor(ColorLayer _ColorLayer)
    {
        UpdateBackgroundColor(_ColorLayer.GetRandomBackgroundColor());
        Events.Instance.Raise(new OnLoadUI { m_ColorLayer = _ColorLayer });
    }
}
