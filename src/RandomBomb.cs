/*
 * Drops one prefab picked uniformly from m_AllMissiles at startup; an empty list makes the
 * indexing throw.
 */
using System.Collections.Generic;

using UnityEngine;

public class RandomBomb : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> m_AllMissiles;

    private void Awake()
    {
        MonoSingleton<SpawnManager>.Instance.DropBomb(m_AllMissiles[Random.Range(0, m_AllMissiles.Count)]);
    }
}
