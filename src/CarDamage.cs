/*
 * Each frame, ties the car's top speed to its remaining health fraction and plays smoke while
 * health is zero.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour {

	private CoverShooter.CharacterHealth ch;
	private RCC_CarControllerV3 car;

	public ParticleSystem smoke;
	public float maxSpeed = 220;

	private float factor;
	
	void Awake () {
		ch = GetComponent<CoverShooter.CharacterHealth> ();
		car = GetComponent<RCC_CarControllerV3> ();
	}

	void Update () {

		if (ch.Health == 0) {
			smoke.Play ();
		} else {
			if (smoke.isPlaying)
				smoke.Stop ();
		}
		
		factor = ch.Health / ch.MaxHealth;

		// Zero health or zero fuel gives 0.001, so a maxSpeed of 220 becomes 0.22.
		if (factor == 0 || GameManager.instance.curFuel == 0)
			factor = 0.001f;
	
		car.maxspeed = maxSpeed * factor;
	}
}
