using System;

/// <summary>
/// Saved purchase flags, weapon launch times and the offline time, through SaveManager.
/// </summary>
public static class SaveGameManager
{
    const string OFFLINE_KEY = "OfflineTime";

    // Only a store writes this flag; this code has none.
    public static bool GetPayedMissile(int _ID)
    {
        return SaveManager.Instance.Get("PayedMissile" + _ID, false);
    }

    /// <summary>
    /// Time since weapon _ID was last launched; a weapon never launched counts as long ago.
    /// </summary>
    public static TimeSpan GetAbility(int _ID)
    {
        return DateTime.UtcNow - SaveManager.Instance.Get("Ability" + _ID, DateTime.MinValue);
    }

    public static void SaveAbility(int _ID)
    {
        SaveManager.Instance.Set("Ability" + _ID, DateTime.UtcNow);
    }

    /// <summary>
    /// Time since the saved offline time, zero when none is saved.
    /// </summary>
    public static TimeSpan GetOfflineEarnings()
    {
        DateTime saved = SaveManager.Instance.Get(OFFLINE_KEY, DateTime.MinValue);
        return saved == DateTime.MinValue ? TimeSpan.Zero : DateTime.UtcNow - saved;
    }

    public static void SaveOfflineEarnings()
    {
        SaveManager.Instance.Set(OFFLINE_KEY, DateTime.UtcNow);
    }
}
