using UnityEngine;

/// <summary>
/// Multipliers from the saved upgrade levels, and the offline reward.
/// </summary>
public class IncrementalManager : MonoSingleton<IncrementalManager>
{
    public float m_PowerStep = 0.1f;
    public float m_SpeedStep = 0.1f;
    public float m_BaseGravity = 2f;
    public float m_GravityStep = 0.5f;
    public float m_OfflineCoinsPerMinute = 1f;

    private PersistentVariable<int> m_PowerLevel = new PersistentVariable<int>("PowerLevel", 0);
    private PersistentVariable<int> m_SpeedLevel = new PersistentVariable<int>("SpeedLevel", 0);
    private PersistentVariable<int> m_GravityLevel = new PersistentVariable<int>("GravityLevel", 0);

    public float GetPowerMultiplier()
    {
        return 1f + m_PowerLevel.Value * m_PowerStep;
    }

    public float GetSpeedMultiplier()
    {
        return 1f + m_SpeedLevel.Value * m_SpeedStep;
    }

    /// <summary>
    /// Turn rate a CURVE missile gains per second.
    /// </summary>
    public float GetGravityMultiplier()
    {
        return m_BaseGravity + m_GravityLevel.Value * m_GravityStep;
    }

    /// <summary>
    /// Coins for that time away, at a rate per minute that grows with the total level.
    /// </summary>
    public int GetOfflineReward(int _Hours, int _Minutes)
    {
        return Mathf.FloorToInt((_Hours * 60 + _Minutes) * m_OfflineCoinsPerMinute * MonoSingleton<GameManager>.Instance.GetTotalLevel());
    }
}
