/*
 * Caches a particle renderer and the main modules of two particle systems in Start, and SetColor
 * applies one color to all of them, so Start must run before SetColor. The renderer needs at least
 * two materials.
 */
using UnityEngine;

public class SetPlanetEndShader : MonoBehaviour {
	public GameObject _MainShaders;
    public GameObject _Glow;
    public GameObject _GlowEnd;

	ParticleSystemRenderer _MainShadersRenderer;
    ParticleSystem.MainModule m_SettingsGlow;
    ParticleSystem.MainModule m_SettingsGlowEnd;

    void Start () {
		_MainShadersRenderer = _MainShaders.GetComponent<ParticleSystemRenderer>();
        m_SettingsGlow = _Glow.GetComponent<ParticleSystem>().main;
        m_SettingsGlowEnd = _GlowEnd.GetComponent<ParticleSystem>().main;
	}
	
	public void SetColor( Color _ColorLayer ) {
		_MainShadersRenderer.materials[0].SetColor("_RimColor", _ColorLayer);
		_MainShadersRenderer.materials[1].SetColor("_RimColor", _ColorLayer);
        // The input alpha is dropped. The glow always gets 0.9 and the end glow 0.8, keeping only
        // the input's RGB.
        m_SettingsGlow.startColor = new ParticleSystem.MinMaxGradient(new Color(_ColorLayer.r, _ColorLayer.g, _ColorLayer.b, 0.9f));
        m_SettingsGlowEnd.startColor = new ParticleSystem.MinMaxGradient(new Color(_ColorLayer.r, _ColorLayer.g, _ColorLayer.b, 0.8f));
    }


}
