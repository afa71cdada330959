/*
 * Activate hides the cross image and Deactivate shows it, the inverse of what the names suggest.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{

    public GameObject m_CrossImage;

    public void Activate()
    {
        m_CrossImage.SetActive(false);
    }

    public void Deactivate()
    {
        m_CrossImage.SetActive(true);
    }
}
