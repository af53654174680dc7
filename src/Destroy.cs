/*
 * Fades out and then destroys a particle effect. After a delay it makes newly emitted particles
 * transparent, lowers the alpha of the live ones in eleven steps a tenth of a second apart, and
 * removes the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Destroy : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(fade());
	}
	
	
	IEnumerator fade() 
	{
		// The parent is checked only when the render mode is Mesh, and in that case it must carry
		// a WindowBase. The mega-win window waits 4 seconds and everything else waits 2.
		if( GetComponent<ParticleSystem>().GetComponent<ParticleSystemRenderer>().renderMode == ParticleSystemRenderMode.Mesh &&
		   transform.parent.GetComponent<WindowBase>().GetWindowType() == EGameWindow.wnd_mega_win )
		{
			yield return new WaitForSeconds(4);
		}
		else
		{
			yield return new WaitForSeconds(2); 
		}
		
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().maxParticles];
		GetComponent<ParticleSystem>().startColor = Color.clear;
		int numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		for (int s= 10; s >= 0; s--)
		{	
			for (int i = 0; i < numParticlesAlive; i++)
			{
				// Alpha is scaled by s/10 on the value already faded, so 255 becomes 255, then
				// 229, then 183, and reaches 0 at s = 0.
				particles[i].color = new Color32(particles[i].color.r, particles[i].color.g, particles[i].color.b, (byte)(particles[i].color.a*(0.1f)*(s)));   
			}
			GetComponent<ParticleSystem>().SetParticles(particles, numParticlesAlive);
			yield return new WaitForSeconds(0.1f);
			numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		}
		
		Destroy(gameObject);
	}
	
	
}
