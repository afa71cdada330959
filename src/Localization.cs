using System.Collections.Generic;

/// <summary>
/// English texts for the UI keys; an unknown key comes back as itself.
/// </summary>
public class Localization
{
    public static Localization instance = new Localization();

    Dictionary<string, string> m_Texts = new Dictionary<string, string>()
    {
        { "UI_Planet", "PLANET" },
        { "UI_Shop", "SHOP" },
        { "UI_Elite", "ELITE" },
        { "UI_Ready", "READY" },
        { "OfflineEarnings_Button", "COLLECT" },
        { "OfflineEarnings_Description", "While you were away you earned X" },
    };

    public string GetTranslation(string _Key)
    {
        return m_Texts.TryGetValue(_Key, out string text) ? text : _Key;
    }
}
