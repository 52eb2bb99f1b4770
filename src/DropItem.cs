/*
 * On death, optionally spawns the item at this position and hides every carried weapon, then
 * always awards one coin.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {

	public GameObject item;
	public bool isDrop;

	void OnDead () {
		if (isDrop) {
			Instantiate (item, transform.position, transform.rotation);
			foreach (CoverShooter.WeaponDescription weap in GetComponent<CoverShooter.CharacterMotor>().Weapons) {
				weap.Item.SetActive(false);
			}
		}
		GameManager.instance.TakeCoin (1);
	}
}
