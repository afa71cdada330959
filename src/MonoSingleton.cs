using UnityEngine;

/// <summary>
/// Base of the managers: Instance is the scene's object of type T, found again once destroyed.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
            }
            return s_Instance;
        }
    }
}
