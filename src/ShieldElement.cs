/*
 * Spinning shield that registers itself with MapManager as a defender from Awake until OnDestroy.
 * It starts at a random angle about Z and keeps turning at m_Speed in the direction set by
 * m_Direction. OnTouched plays a brief scale pop on the optional animation object. IsActive
 * reports the inspector flag m_IsActive.
 */
using UnityEngine;
using DG.Tweening;

public class ShieldElement : MonoBehaviour, IDefender
{
    public GameObject m_ShieldPart;
    public GameObject m_ShieldAnim;
    public float m_DistanceToKillMissile;
    public bool m_Direction;
    public float m_Speed;
    public bool m_IsActive = true;
    private Transform m_Transform;
    private MapManager m_MapManager;

    void Awake()
    {
        m_Transform = transform;
        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_MapManager.RegisterIDefender(this);
    }

    void Start()
    {
        Quaternion randomRotation = Random.rotation;
        // Keeping only the z and w components turns the random orientation into a rotation about
        // the Z axis alone.
        randomRotation.x = 0;
        randomRotation.y = 0;
        m_Transform.rotation = randomRotation;
    }

    void OnDestroy()
    {
        m_MapManager.DeregisterIDefender(this);
    }

    public void CheckPosition(Vector3 _Position, Missile _Missile)
    {

    }

    public void Update()
    {
        // m_Speed is in degrees per second; m_Direction false reverses the spin.
        m_Transform.Rotate(Vector3.forward * Time.deltaTime * m_Speed * (m_Direction ? 1 : -1));
    }

    public void OnTouched()
    {
        if (m_ShieldAnim == null)
        {
            return;
        }
        // The pop starts from zero, grows to full size in 0.15 s, then snaps back to zero so the
        // object stays hidden between touches.
        m_ShieldAnim.transform.localScale = Vector3.zero;
        m_ShieldAnim.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            m_ShieldAnim.transform.localScale = Vector3.zero;
        });
    }

    public bool IsActive()
    {
        return m_IsActive;
    }
}
