/*
 * Circles the world origin in a random direction at 30 to 49 degrees per second. While the game is
 * in play, it fires a missile aimed at the centre every m_SecondsBetweenDrop.
 */
using UnityEngine;

public class PrestigeShip : MonoBehaviour
{


    public GameObject m_PrefabMissile;

    float m_Timer;
    public float m_SecondsBetweenDrop = 1f;
    float direction = -1f;
    float m_speed = 1f;

    // Use this for initialization
    void Start()
    {
        direction *= Random.value > 0.5f ? -1 : 1;

        m_speed = Random.Range(30, 50);
    }

    // Update is called once per frame
    void Update()
    {
        // The ship keeps circling outside play; only dropping stops.
        transform.RotateAround(Vector3.zero, Vector3.forward * direction, m_speed * Time.deltaTime);

        if (MonoSingleton<GameManager>.Instance.m_GameState != EGameState.INGAME)
        {
            return;
        }

        // The timer does not move outside play, so the next drop resumes where it left off.
        if (m_Timer < m_SecondsBetweenDrop)
        {
            m_Timer += Time.deltaTime;
        }
        else
        {

            MonoSingleton<SpawnManager>.Instance.GenerateBomb(m_PrefabMissile, MathHelper.Look2DCenter(transform.position), transform.position, false, 0.25f);

            m_Timer = 0f;
        }
       
    }
}
