/*
 * Darkens a particle effect to black and then destroys it, starting five seconds after Start. If
 * disableNew is set, the fade never starts and the object stays. The other methods change the
 * start color or lifetime of particles emitted from then on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyAdative : MonoBehaviour {
public bool disableNew = false;	
	
	// Use this for initialization
	void Start () {
		if(!disableNew){   StartCoroutine(fade()); }
	}
	
	
	IEnumerator fade() {
		yield return new WaitForSeconds(5);
		
		// From here new particles are emitted black while the live ones are dimmed.
		GetComponent<ParticleSystem>().startColor = Color.black;
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().maxParticles];
		
		int numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		
		for (int s = 50; s >= 0; s--)
		{	
			for (int i = 0; i < numParticlesAlive; i++)
			{
				// RGB is multiplied by s/50 on the already dimmed value, and alpha is left alone.
				// Red 200 stays 200 at s = 50, becomes 196 at s = 49, and hits 0 at s = 0, after
				// 51 steps of 0.02 seconds.
				particles[i].color = new Color32((byte)(particles[i].color.r*0.02f*(s)), (byte)(particles[i].color.g*0.02f*(s)), (byte)(particles[i].color.b*0.02f*(s)), particles[i].color.a);   
			}		
			GetComponent<ParticleSystem>().SetParticles(particles, numParticlesAlive);
			yield return new WaitForSeconds(0.02f);
			numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(particles);
		}
		
		Destroy(gameObject);
	}
	
	
	
	void startTrans()
	{
		GetComponent<ParticleSystem>().startColor = Color.clear;
	}
	
	void startLifetime()
	{
		GetComponent<ParticleSystem>().startLifetime = 1;
	}
	
	void startRed()
	{
		GetComponent<ParticleSystem>().startColor = new Color(1,0.13333333F,0.050980393F);
	}
	
	void startBlue()
	{
		// Besides the color, startBlue cuts the lifetime of new particles to 0.05 seconds. The
		// three-argument Color constructor leaves alpha at 1 in every one of these setters.
		GetComponent<ParticleSystem>().startLifetime = 0.05f;
		GetComponent<ParticleSystem>().startColor = new Color(0.050980393F,1,1);
	}
	
	void startGreen()
	{
		GetComponent<ParticleSystem>().startColor = new Color(0.050980393f,1,0.050980393f);
	}
	void startYellow()
	{
		GetComponent<ParticleSystem>().startColor = new Color(1,1,0.050980393f);
	}
}
