/*
 * Kills this character when a Car-tagged rigidbody hits it with squared speed above 80 (about 8.9
 * units per second), and speeds up its animator.
 */
using UnityEngine;

public class CarHit : MonoBehaviour {

	void OnCollisionEnter (Collision collision) {
		if (collision.transform.root.CompareTag("Car")) {
			Rigidbody carBody = collision.transform.root.GetComponent<Rigidbody>();
			if (carBody.velocity.sqrMagnitude > 80) {
				GetComponent<CoverShooter.CharacterHealth>().Deal(999);
				GetComponent<Animator>().speed = 7;
			}
		}
	}
}
