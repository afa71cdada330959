/*
 * On creation, asks SpawnManager to drop each prefab in m_MissilesToInstantiate, passing false
 * each time, then destroys its own game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllBomb : MonoBehaviour
{
    public List<GameObject> m_MissilesToInstantiate;

    void Awake()
    {
        DropAllBombs();
    }
    public void DropAllBombs()
    {
        for (int i = 0; i < m_MissilesToInstantiate.Count; i++)
        {
            MonoSingleton<SpawnManager>.Instance.DropBomb(m_MissilesToInstantiate[i], false);
        }
        Destroy(gameObject);
    }

}
