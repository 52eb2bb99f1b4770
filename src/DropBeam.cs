/*
 * Counts destroyed supporting columns; each Drop call may pay coins and start a mission success,
 * and once the count equals countColumnsForDrop the remaining columns get OnDead and the beam
 * falls under physics.
 */
using UnityEngine;

public class DropBeam : MonoBehaviour {

	public int countColumnsForDrop;
	public int counterDestrColumns;
	public GameObject[] columns;
	public int coins;
	public int mess;

	public void Drop (bool money) {

		counterDestrColumns += 1;

		if (money) {
			GameManager.instance.DropCoin (coins);

			StartCoroutine(GameManager.instance.MissionSuccess( mess, 6));
		}

		if (counterDestrColumns == countColumnsForDrop) {
			for (int i = 0; i < columns.Length; i++) {
				if (columns[i] != null) {
					columns [i].SendMessage ("OnDead", false);
				}
			}
			GetComponent<Rigidbody>().isKinematic = false;
		}
	}
}
