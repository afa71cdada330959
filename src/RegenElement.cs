/*
 * Calls HoleManager.Regenerate once each m_TimeBetweenRegen seconds of accumulated frame time.
 */
using UnityEngine;

public class RegenElement : MonoBehaviour
{
    public float m_TimeBetweenRegen = 1.0f;
    private float time;


    void Start()
    {
        this.time = 0.0f;
    }

    void Update()
    {
        // Acts as an if: it adds one frame's time and returns.
        while (time < m_TimeBetweenRegen)
        {
            time += Time.deltaTime;
            return;
        }

        MonoSingleton<HoleManager>.Instance.Regenerate();
        time = 0.0f;
    }
}
