/*
 * Spawns m_Count bombs at startup, evenly spaced on a circle whose radius is the main camera's
 * orthographic size.
 */
using UnityEngine;

public class MultipleBombs : MonoBehaviour
{
    public int m_Count = 0;

    public GameObject m_BombPrefab;
    
    private void Awake()
    {
        var spawnManager = MonoSingleton<SpawnManager>.Instance;
        float magnitude = Camera.main.orthographicSize;

        float baseAngle = 0f;
        // With m_Count 4 the step is π/2, so bombs go to (r,0), (0,r), (-r,0) and (0,-r); with 0
        // the loop never runs and nothing spawns.
        float deltaAngle = (2f * Mathf.PI) / m_Count;

        Vector3 spawnDirection = Vector3.zero;
        for (int i = 0; i < m_Count; i++)
        {
            spawnDirection.x = magnitude * Mathf.Cos(baseAngle);
            spawnDirection.y = magnitude * Mathf.Sin(baseAngle);

            spawnManager.GenerateBomb(m_BombPrefab,
                MathHelper.Look2DCenter(spawnDirection),
                spawnDirection);

            baseAngle += deltaAngle;
        }
    }
}
