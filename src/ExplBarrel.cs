/*
 * Explodes the barrel when OnDead is called or a Car-tagged collider hits it: spawns a particle
 * effect removed after five seconds, affects colliders on layer 8 within radius, and hides linked
 * objects and itself.
 */
using UnityEngine;

public class ExplBarrel : MonoBehaviour {

	public float radius;
	public GameObject[] destr;
	public GameObject explParticle;

	public void OnDead () {
	
		Collider[] colliders = Physics.OverlapSphere(transform.position, radius, 1 << 8);
		Destroy(Instantiate(explParticle, transform.position, Quaternion.identity), 5);
		
		foreach (Collider col in colliders) {
			
			// Colliders with an Animation are treated as props that play their animation, child
			// particles and sound; all others must carry CharacterHealth and take 1000 damage.
			if (col.GetComponent<Animation>()) {
				col.GetComponent<Animation>().Play();
				col.GetComponentInChildren<ParticleSystem>().Play();
				col.GetComponent<AudioSource>().Play();
			} else {
				col.GetComponent<CoverShooter.CharacterHealth>().Deal(1000);
			}
		}

		if (destr.Length > 0) {
			foreach (GameObject go in destr) {
				go.SetActive(false);
			}
		}
		
		gameObject.SetActive (false);
	}

	void OnCollisionEnter (Collision collision) {

		if (collision.collider.CompareTag("Car")) {

			RCC_EnterExitCar eec = collision.transform.root.GetComponent<RCC_EnterExitCar>();

			if (eec.isPlayerIn) {
				eec.DeadExit();
			}

			eec.GetComponent<CoverShooter.CharacterHealth>().Deal(1000);
			
			// The impulse pushes the car away from the barrel, scaled by their offset times 10000.
			eec.GetComponent<Rigidbody>().AddForceAtPosition((eec.transform.position - transform.position) * 10000, transform.position, ForceMode.Impulse);
			OnDead ();
		}
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, radius);
	}
}
