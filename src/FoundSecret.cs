/*
 * Reports this secret's coins and mission value when the player enters the trigger.
 */
using UnityEngine;

public class FoundSecret : MonoBehaviour {

	public int coins;
	public int miss;

	void OnTriggerEnter (Collider other) {

		if (other.CompareTag("Player")) {
			GameManager.instance.Secret(coins, miss);
		}
	}
}
