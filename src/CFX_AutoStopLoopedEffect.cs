/*
 * Stops the particle system, children included, effectDuration seconds after each enable, and
 * halts any CFX_Demo_Translate movement.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	
	public float effectDuration = 2.5f;

	private float m_timer;
	
	void OnEnable()
	{
		m_timer = effectDuration;
	}
	
	void Update ()
	{
		// Once the timer passes zero it stays there, so the stop fires once per enable.
		if (m_timer > 0) {
			m_timer -= Time.deltaTime;
			if (m_timer <= 0 ) {
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate t = gameObject.GetComponent<CFX_Demo_Translate>();
				if(t != null)
					t.enabled = false;
			}

		}
	}
}
