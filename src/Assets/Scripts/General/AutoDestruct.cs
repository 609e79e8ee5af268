/*
 * Destroys its GameObject once its ParticleSystem, children included, is no longer alive.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour
{
	private ParticleSystem m_particleSystem;
	
	void Start()
	{
		m_particleSystem = gameObject.GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if (m_particleSystem.IsAlive(true))
		{
			return;
		}
		
		Destroy(gameObject);
	}
}
