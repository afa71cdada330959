/*
 * Base for objects that can blow up. Awake caches the transform and the map, game and incremental
 * managers. Explode turns hardness into a radius and reports it to MapManager, so overrides of
 * Awake must call base.Awake first.
 */
using UnityEngine;

public abstract class ExplosiveElement : MonoBehaviour {

    [SerializeField]
    public float m_RadiusExplosion = 1.0f;

    protected Transform m_Transform;

    protected MapManager m_MapManager;
    private GameManager m_GameManager;
    private IncrementalManager m_IncrementalManager;

    protected virtual void Awake(){
        m_Transform = transform;

        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_GameManager = MonoSingleton<GameManager>.Instance;
        m_IncrementalManager = MonoSingleton<IncrementalManager>.Instance;
    }
    protected virtual void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true)
    {
        if (!_WithExplosion) return;

          // Radius falls with GetMultiplier and grows with power, then halves: radius 1,
          // multiplier 6 and power 1 give about 0.083.
          float explosionSize = (m_RadiusExplosion / GetMultiplier(_Hardness)) * (m_IncrementalManager.GetPowerMultiplier()) * 0.5f;

        m_MapManager.CheckExplosion(_Position, explosionSize);
        m_MapManager.RegisterExplosion(_Position, explosionSize);
    }

    protected float GetMultiplier (float _Hardness) {
        // With total level 1, level multiplier 1, power 1 and hardness 1 this gives 0.6*1*10*1/1*1
        // = 6.
        return 0.6f * m_GameManager.GetTotalLevel() * 10f * m_GameManager.GetLevelMultiplier() / m_IncrementalManager.GetPowerMultiplier() * _Hardness;
    }

}
